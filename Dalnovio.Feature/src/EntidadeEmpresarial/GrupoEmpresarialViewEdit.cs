/*
 * Provides the edit form for a business group with only a code and a description. It creates two
 * text editors, places them in a single row, binds them by property name and routes insert, update
 * and delete to one GrupoEmpresarialController created in the constructor. The only added
 * validation requires a code, and it is skipped on delete.
 */
namespace Dalnovio.Feature.EntidadeEmpresarial
{
    using System.Windows.Forms;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Framework.TableLayoutControl;

    using DevExpress.XtraEditors;


    public class GrupoEmpresarialViewEdit : YodaViewEdit<GrupoEmpresarialEntity>
    {
        private GrupoEmpresarialController Controller { get; set; }

        private TextEdit te_codigo { get; set; }

        private TextEdit te_descricao { get; set; }

        public GrupoEmpresarialViewEdit() : base()
        {
            this.Controller = new GrupoEmpresarialController();
        }

        public override YodaController<GrupoEmpresarialEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create();
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // The code takes columns 1 to 4 and the description starts at column 5 with width 8,
            // so 5+8 ends the row at column 12.
            this.LayoutViewEdit.AddRows(2);

            this.LayoutViewEdit.GetRow()
                    .NewItem(this.te_codigo, 1, 4, 1).SetItemText("Código")
                    .BackToRow()
                    .NewItem(this.te_descricao, 5, 8, 1).SetItemText("Descrição")
                    .BackToRow()
                    .BackToLayoutControl()
                    .Build();

            // Calls the base implementation after the row is built and returns its result.
            return base.GetLayout();
        }

        public override void Bind(GrupoEmpresarialEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.te_descricao, "descricao");
        }

        /// <summary>
        /// Delete is registered here as well, so this form can remove groups; GetValidator adds no
        /// rules for that action.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent(
                a_sender => this.Controller.Insert(a_sender as GrupoEmpresarialEntity),
                YodaViewAutoSaveRule.Insert);

            this.RegisterRequestEvent(
                a_sender => this.Controller.Update(a_sender as GrupoEmpresarialEntity),
                YodaViewAutoSaveRule.Update);


            this.RegisterRequestEvent(
                a_sender => this.Controller.Delete(a_sender as GrupoEmpresarialEntity),
                YodaViewAutoSaveRule.Delete);

        }


        public override YodaValidator<GrupoEmpresarialEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                 // The predicate returns true, which marks the value invalid, when the code is
                 // null or empty.
                 validator.Push(this.te_codigo, x =>  x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
            }

            return validator;

        }
    }
}
