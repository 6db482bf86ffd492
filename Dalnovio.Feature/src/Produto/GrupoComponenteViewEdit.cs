/*
 * Edit form for a component group (GrupoComponenteEntity) that holds only a code and a
 * description, each in its own row. The editors are length-capped when they are created and bound
 * by property name in Bind. Every kind of save is passed straight to GrupoComponenteController.
 * Insert and update need a non-empty code, the description is optional, and delete is not
 * validated.
 */
using System;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.Produto
{
    public class GrupoComponenteViewEdit : YodaViewEdit<GrupoComponenteEntity>
    {
        #region Controller

        private GrupoComponenteController Controller { get; set; }

        #endregion

        #region Componentes

        private TextEdit te_codigo { get; set; }
        private TextEdit te_descricao { get; set; }

        #endregion

        #region Ciclo de Vida

        public GrupoComponenteViewEdit()
            : base()
        {
            Controller = new GrupoComponenteController();
        }

        public override YodaController<GrupoComponenteEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            // Caps are applied through the designer's SetMaxLength: 30 characters for the code and
            // 150 for the description.
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_codigo, 30);
            te_descricao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_descricao, 150);
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {

            // Two rows, the code first and then the description, each starting at position 1.
            this.LayoutViewEdit.AddRows(2);

            #region Row 1 e 2 CheckBox

            LayoutViewEdit
                .GetRow()
                    .NewItem(te_codigo, 1).SetItemText("Código", true)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                    .NewItem(te_descricao, 1).SetItemText("Descrição", true)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();
            #endregion
            return base.GetLayout();
        }


        public override void Bind(GrupoComponenteEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(te_codigo, "codigo");
            this.BindTo(te_descricao, "descricao");
        }

        /// <summary>
        /// Each handler casts the sender with as, so a sender of another type reaches the
        /// controller as null.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            //Insert
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Insert(a_sender as GrupoComponenteEntity);
                    },
                    YodaViewAutoSaveRule.Insert);

            //Update
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Update(a_sender as GrupoComponenteEntity);
                    },
                    YodaViewAutoSaveRule.Update);

            //Delete
            this
                .RegisterRequestEvent(
                    (a_sender) =>
                    {
                        return Controller.Delete(a_sender as GrupoComponenteEntity);
                    },
                    YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<GrupoComponenteEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var l_validacoes = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Only the code is checked. The predicate returns true, meaning failure, for null
                // or "". A code of " " passes because it is neither null nor empty.
                l_validacoes.Push(te_codigo, x => x.codigo == null || x.codigo == String.Empty, "O código é obrigatório");
            }

            return l_validacoes;
        }
        #endregion
    }
}
