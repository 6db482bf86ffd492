/*
 * Builds the edit form for a business-area state record: it creates four editors, stacks them one
 * per row in a four-row layout, binds each to an entity member, and sends insert, update and
 * delete requests to one controller. The controller is made once in the constructor and is the
 * same object that GetController returns and the request handlers call. CreateComponents and Bind
 * each run the base version first, then add this form's editors.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Dalnovio.Feature.AreaNegocio
{
    public class AreaNegocioEstadoViewEdit : YodaViewEdit<AreaNegocioEstadoEntity>
    {
        /// <summary>
        /// Shared by GetController and all three request handlers, so every save or delete from
        /// this form goes through this one instance.
        /// </summary>
        private AreaNegocioEstadoController Controller { get; set; }

        private TextEdit te_nome { get; set; }

        private SpinEdit se_ordem { get; set; }

        private ComboBoxEdit cb_tipo { get; set; }

        private CalcEdit ce_percentualconclusao { get; set; }

        public AreaNegocioEstadoViewEdit() : base()
        {
            Controller = new AreaNegocioEstadoController();
        }

        public override YodaController<AreaNegocioEstadoEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // GetLayout and Bind read these properties directly, so the editors must be created
            // here first. The combo box is filled from the TipoEstadoNegocio type.
            te_nome = LayoutControlComponentDesigner.TextEdit().Create(true);
            se_ordem = LayoutControlComponentDesigner.SpinEdit().Create();
            cb_tipo = LayoutControlComponentDesigner.ComboBox().Create<TipoEstadoNegocio>(false, true);
            ce_percentualconclusao = LayoutControlComponentDesigner.CalcEdit().Create();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Four rows are reserved to match the four GetRow calls below, and each editor takes a
            // whole row with the same placement arguments.
            LayoutViewEdit.AddRows(4);

            LayoutViewEdit.GetRow()
                .NewItem(te_nome, 1, 12, 1).SetItemText("Nome").BackToRow()
                .BackToLayoutControl()

                .GetRow()
                    .NewItem(cb_tipo, 1, 12, 1).SetItemText("Tipo").BackToRow()
                    .BackToLayoutControl()

                    .GetRow()
                        .NewItem(se_ordem, 1, 12, 1).SetItemText("Ordem").BackToRow()
                        .BackToLayoutControl()

                        .GetRow()
                            .NewItem(ce_percentualconclusao, 1, 12, 1).SetItemText("Percentual Conclusão").BackToRow()
                            .BackToLayoutControl()

            .Build();

            return LayoutViewEdit;
        }

        public override void Bind(AreaNegocioEstadoEntity a_entity)
        {
            base.Bind(a_entity);

            // Each string names the entity member its editor edits. nome and percentualconclusao
            // are the same members the validator checks below.
            BindTo(te_nome, "nome");
            BindTo(se_ordem, "ordem");
            BindTo(ce_percentualconclusao, "percentualconclusao");
            BindTo(cb_tipo, "tipo");
        }

        public override void RegisterRequestsActions()
        {
            // a_sender is cast with as, so a sender of any other type reaches the controller as
            // null.
            RegisterRequestEvent(a_sender => Controller.Insert(a_sender as AreaNegocioEstadoEntity), YodaViewAutoSaveRule.Insert);
            RegisterRequestEvent(a_sender => Controller.Update(a_sender as AreaNegocioEstadoEntity), YodaViewAutoSaveRule.Update);
            RegisterRequestEvent(a_sender => Controller.Delete(a_sender as AreaNegocioEstadoEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<AreaNegocioEstadoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);

            // Deletes skip the field checks, so a record with an empty name or an out-of-range
            // percentage can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The predicate returns true when the value is invalid. Only null and the empty
                // string fail, so a name made of spaces passes.
                validator.Push(te_nome, x => (x.nome == null || x.nome == String.Empty), "O nome é obrigatório");
                // Both bounds are inclusive: 0 and 100 pass, while -1 or 101 fail.
                validator.Push(ce_percentualconclusao, x => x.percentualconclusao < 0 || x.percentualconclusao > 100, "O percentual de conclusão deve estar entre '0' e '100'");
            }
            return validator;
        }

        public override string GetCaption()
        {
            return "Estado do tipo de negócio";
        }
    }
}
