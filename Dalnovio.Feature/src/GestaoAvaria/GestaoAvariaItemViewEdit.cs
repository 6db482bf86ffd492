/*
 * Edit form for a GestaoAvaria item. The user picks an item de faturamento, enters a quantity and
 * a unit value, and sees a read-only total. Choosing an item copies its valor into the value
 * field. Any change to the quantity or the value recomputes the total as their product.
 * CreateComponents must run before ConfigureLookups and GetLayout, and ConfigureLookups before
 * Bind and event registration, because each step uses fields that the earlier step sets. All three
 * save requests go to a single GestaoAvariaItemController.
 */
using System;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using System.Windows.Forms;

using Dalnovio.Feature.ItemFaturamento;

namespace Dalnovio.Feature.GestaoAvaria
{
    public class GestaoAvariaItemViewEdit : YodaViewEdit<GestaoAvariaItemEntity>
    {

        /// <summary>
        /// Created once in the constructor; GetController returns it and it serves the insert,
        /// update and delete events.
        /// </summary>
        private GestaoAvariaItemController Controller { get; set; }

        private SearchLookUpEdit le_itemfaturamento { get; set; }
        private TextEdit te_itemfaturamento { get; set; }
        private CalcEdit ce_quantidade { get; set; }
        private CalcEdit ce_valor { get; set; }
        private CalcEdit ce_valor_total { get; set; }


        /// <summary>
        /// Null until ConfigureLookups runs; RegisterAndUnregisterEvents checks for that before it
        /// attaches the change handler.
        /// </summary>
        private ItemFaturamentoViewLookup ItemFaturamentoLookup { get; set; }

        public GestaoAvariaItemViewEdit() : base("No caption defined.")
        {
            this.Controller = new GestaoAvariaItemController();
        }

        public override YodaController<GestaoAvariaItemEntity> GetController()
        {
            return this.Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            le_itemfaturamento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_itemfaturamento = LayoutControlComponentDesigner.TextEdit().Create();

            ce_quantidade = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_quantidade.Properties.MaxLength = 20;
            // Quantity and value share one handler, so editing either field recomputes the total.
            ce_quantidade.Properties.EditValueChanged += AtualizaTotal_OnChange;

            ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_valor.Properties.MaxLength = 20;
            ce_valor.Properties.EditValueChanged += AtualizaTotal_OnChange;

            ce_valor_total = LayoutControlComponentDesigner.CalcEdit().Create();
            // The total is display-only: it is disabled here and left out of Bind, so it is never
            // written back to the entity.
            ce_valor_total.Enabled = false;

        }

        /// <summary>
        /// Recomputes the total on the UI as value times quantity. Each value is parsed from its
        /// string form, so 12.50 and 3 give 37.50.
        /// </summary>
        private void AtualizaTotal_OnChange(object sender, EventArgs e)
        {
            ce_valor_total.UpdateUI(() => {
                // Empty editors hold null; setting them to 0 lets the product go ahead and shows a
                // zero total instead of failing to parse.
                if ( ce_valor.EditValue == null ) ce_valor.EditValue = 0;
                if ( ce_quantidade.EditValue == null ) ce_quantidade.EditValue = 0;
                Decimal total = Decimal.Parse(ce_valor.EditValue.ToString()) * Decimal.Parse(ce_quantidade.EditValue.ToString());
                ce_valor_total.EditValue = total;
            });
        }

        /// <summary>
        /// When an item is chosen, its valor replaces the unit value, and that change raises
        /// ce_valor's EditValueChanged, which refreshes the total.
        /// </summary>
        private void EventItemFaturamentoOnChanged(ItemFaturamentoEntity a_entity)
        {
            ce_valor_total.UpdateUI(() => {
                ce_valor.EditValue = a_entity.valor;
            });
        }

        /// <summary>
        /// The first row holds the item lookup and its text box. The second row places quantity,
        /// value and total side by side.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(3);
            LayoutViewEdit.GetRow().
                            NewItem(le_itemfaturamento, 1, 4, 1, true).
                                SetItemText("Item de Faturamento", true).
                            BackToRow().
                            NewItem(te_itemfaturamento, 5, 8, 1, true).
                            BackToRow().
                            BackToLayoutControl().
                          GetRow().
                            NewItem(ce_quantidade, 1, 4, 1, true).
                                SetItemText("Quantidade", true).
                            BackToRow().
                            NewItem(ce_valor, 5, 4, 1, true).
                                SetItemText("Valor", true).
                            BackToRow().
                            NewItem(ce_valor_total, 9, 4, 1, true).
                                SetItemText("Valor Total", true).
                           BackToRow().
                           BackToLayoutControl().
                          Build();
            return LayoutViewEdit;
        }

        /// <summary>
        /// The lookup binds to the ItemFaturamento navigation property, and the two calc edits bind
        /// to quantidade and valor_unitario.
        /// </summary>
        public override void Bind(GestaoAvariaItemEntity a_entity)
        {
            base.Bind(a_entity);
            BindTo(this.ItemFaturamentoLookup, "ItemFaturamento");
            BindTo(ce_quantidade, "quantidade");
            BindTo(ce_valor, "valor_unitario");
        }

        /// <summary>
        /// Must follow CreateComponents, because the lookup wraps le_itemfaturamento and
        /// te_itemfaturamento, which are created there.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            this.ItemFaturamentoLookup = new ItemFaturamentoViewLookup(
                this,
                le_itemfaturamento,
                te_itemfaturamento);
        }

        /// <summary>
        /// Does not call base.RegisterRequestsActions; the three save rules go straight to this
        /// form's controller.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent((a_sender) => Controller.Insert(a_sender as GestaoAvariaItemEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent((a_sender) => Controller.Update(a_sender as GestaoAvariaItemEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent((a_sender) => Controller.Delete(a_sender as GestaoAvariaItemEntity), YodaViewAutoSaveRule.Delete);
        }

        public override void RegisterDetails(GestaoAvariaItemEntity a_entity)
        {
            base.RegisterDetails(a_entity);
        }

        public override void OnChangedCurrent(GestaoAvariaItemEntity entity)
        {
            base.OnChangedCurrent(entity);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
        }

        public override string GetCaption()
        {
            return "Item de Avaria";
        }

        /// <summary>
        /// Delete skips the field checks, so an incomplete item can still be removed. For insert
        /// and update, each Push pairs a control with a failing condition and its message. For
        /// example, quantidade 0, valor_unitario 0, or a null or Guid.Empty item each trip a check.
        /// </summary>
        public override YodaValidator<GestaoAvariaItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                validator.Push(this.le_itemfaturamento, x => x.itemfaturamento == null || x.itemfaturamento == Guid.Empty, "O item de faturamento é obrigatório");
                validator.Push(this.ce_valor, x => x.valor_unitario <= 0, "O valor é obrigatório");
                validator.Push(this.ce_quantidade, x => x.quantidade <= 0, "A quantidade é obrigatória");
            }
            return validator;
        }

        /// <summary>
        /// Registration is deferred through callbacks. The lookup handler is attached only if the
        /// lookup exists, and unregistering clears both the base events and the lookup's events.
        /// </summary>
        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();
            SetRegisterEvent(() =>
            {
                if (ItemFaturamentoLookup != null)
                {
                    ItemFaturamentoLookup.RegisterEventOnChanged(EventItemFaturamentoOnChanged);
                }
            });
            SetUnregisterEvent(() =>
            {
                base.UnregisterEvents();
                ItemFaturamentoLookup.ClearEvents();
            });
        }

    }
}
