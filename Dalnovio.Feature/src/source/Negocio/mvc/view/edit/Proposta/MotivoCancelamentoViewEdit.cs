/*
 * An edit form for MotivoCancelamentoEntity with codigo and descricao text fields. It binds them
 * to the entity and sends insert, update and delete to its own controller. Validation requires
 * both fields except when deleting.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;

using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Dalnovio.Feature.Negocio;

namespace Dalnovio.Feature.source.Negocio.mvc.view.edit.Proposta
{
    public class MotivoCancelamentoViewEdit : YodaViewEdit<MotivoCancelamentoEntity>
    {
        MotivoCancelamentoController Controller { get; set; }
        public TextEdit te_codigo { get; set; }
        public TextEdit te_descricao { get; set; }

        public MotivoCancelamentoViewEdit()
            : base()
        {
            // Each view owns one controller, which GetController and the request events share.
            this.Controller = new MotivoCancelamentoController();
        }

        public override YodaController<MotivoCancelamentoEntity> GetController()
        {
            return Controller;
        }

        public override string GetCaption()
        {
            return "Motivo Cancelamento";
        }

        /// <summary>
        /// The text fields stay null until this runs, so GetLayout and Bind depend on it having run
        /// first.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            te_codigo = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_descricao = LayoutControlComponentDesigner.TextEdit().Create(true);
            
            // Both fields accept at most 30 characters.
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_codigo, 30);
            LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_descricao, 30);
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Three rows are added but only two are filled, one each for codigo and descricao.
            this.LayoutViewEdit
                .AddRows(3)
                .GetRow()
                .NewItem(te_codigo, 1, 12, 1, true).SetItemText("Código", true, false).BackToRow().BackToLayoutControl()
                .GetRow()
                .NewItem(te_descricao, 1, 12, 1, true).SetItemText("Descrição", true, false).BackToRow().BackToLayoutControl()
                .Build();

            return this.LayoutViewEdit;
        }

        public override void Bind(MotivoCancelamentoEntity a_entity)
        {
            base.Bind(a_entity);

            // The bindings use property names as strings, so they must match the entity's property
            // names.
            this.BindTo(te_codigo, "codigo");
            this.BindTo(te_descricao, "descricao");
            
        }

        public override void RegisterRequestsActions()
        {
            // Each save rule maps to one controller call. The as cast gives null if the sender is
            // not a MotivoCancelamentoEntity.
            this.RegisterRequestEvent(a_sender => Controller.Insert(a_sender as MotivoCancelamentoEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent(a_sender => Controller.Update(a_sender as MotivoCancelamentoEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent(a_sender => Controller.Delete(a_sender as MotivoCancelamentoEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<MotivoCancelamentoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<MotivoCancelamentoEntity> validator = base.GetValidator(a_autoSaveAction);

            // Delete skips the required-field checks, so a record can be removed even with empty
            // fields.
            if(a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // Each predicate is true when the field is null or empty and is paired with its
                // message. A value of spaces only still passes.
                validator.Push(te_codigo, x => (x.codigo == null || x.codigo == String.Empty), "O código é obrigatório");
                validator.Push(te_descricao, x => (x.descricao == null || x.descricao == String.Empty), "A descrição é obrigatória");
            }
            return validator;
        }
    }
}
