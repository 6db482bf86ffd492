/*
 * Edits a category for individuals through two text fields, code and description, placed in two
 * rows and bound by property name to CategoriaPessoaFisicaEntity. The framework base drives the
 * order of calls. CreateComponents builds the editors, GetLayout places them, Bind links them to
 * the current entity, and RegisterRequestsActions sends insert, update and delete to the
 * controller created in the constructor. GetValidator adds required-field checks for every save
 * except a delete.
 */
using System;
using System.Windows.Forms;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.InformacaoAdicional;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using Dalnovio.API;

namespace Dalnovio.Feature.PessoaFisica
{
    public class CategoriaPessoaFisicaViewEdit : YodaViewEdit<CategoriaPessoaFisicaEntity>
    {
        /// <summary>
        /// Created once in the constructor and returned by GetController, so the base view and the
        /// three request handlers all use this same instance.
        /// </summary>
        private CategoriaPessoaFisicaController Controller { get; set; }


        private TextEdit te_codigo { get; set; }
        private TextEdit te_descricao { get; set; }

        public CategoriaPessoaFisicaViewEdit(String caption = null) : base(caption)
        {
            this.Controller = new CategoriaPessoaFisicaController();
        }


        public override YodaController<CategoriaPessoaFisicaEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            te_codigo = LayoutControlComponentDesigner.TextEdit().Create();
            // Limits the code to 20 characters. The description below is limited to 150.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_codigo, 20);
            te_descricao = LayoutControlComponentDesigner.TextEdit().Create();
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_descricao, 150); 
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Reserves two rows to match the two GetRow calls that follow. Each row holds one
            // editor.
            base.LayoutViewEdit.AddRows(2);
            base.LayoutViewEdit
                .GetRow()
                    .NewItem(te_codigo, 1).SetItemText("Código").BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_descricao, 1).SetItemText("Descrição").BackToRow()
                    .BackToLayoutControl()
                .Build();
            return base.LayoutViewEdit;
        }

        public override void Bind(CategoriaPessoaFisicaEntity a_entity)
        {
            base.Bind(a_entity);
            // These strings are property names of CategoriaPessoaFisicaEntity, so renaming either
            // property means changing the matching string here.
            BindTo(te_codigo, "codigo");
            BindTo(te_descricao, "descricao");
        }

        public override void RegisterRequestsActions()
        {
            // Each handler casts the sender with "as". A sender of any other type reaches the
            // controller as null.
            this.RegisterRequestEvent((a_sender) => Controller.Insert(a_sender as CategoriaPessoaFisicaEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent((a_sender) => Controller.Update(a_sender as CategoriaPessoaFisicaEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent((a_sender) => Controller.Delete(a_sender as CategoriaPessoaFisicaEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<CategoriaPessoaFisicaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<CategoriaPessoaFisicaEntity> _validator = base.GetValidator(a_autoSaveAction);
            // A delete needs only the key, so these checks are skipped. For insert and update, a
            // null or empty code or description fails, and the message is attached to the matching
            // editor.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                _validator.Push(te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                _validator.Push(te_descricao, x => x.descricao == null || x.descricao == string.Empty, "A descrição é obrigatória");
            }
            return _validator;

        }

    }
}
