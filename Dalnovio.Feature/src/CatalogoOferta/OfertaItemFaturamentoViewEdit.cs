/*
 * Edit screen for one billing item of an offer: a billing-item lookup plus quantity and value
 * calculators, saved through OfertaItemFaturamentoController. As in the equipment offer screen,
 * CreateComponents makes the editors, ConfigureLookups builds the lookup from them, and Bind ties
 * editors to entity properties. The registered save actions run after GetValidator's checks.
 */
namespace Dalnovio.Feature.CatalogoOferta
{
    public class OfertaItemfaturamentoViewEdit : Dalnovio.Framework.Yoda.YodaViewEdit<OfertaItemFaturamentoEntity>
    {
        #region Controller

        private OfertaItemFaturamentoController Controller { get; set; }

        #endregion

        #region Lookups

        /// <summary>
        /// Assigned in ConfigureLookups and bound in Bind, so it is null until ConfigureLookups
        /// runs.
        /// </summary>
        private Dalnovio.Feature.ItemFaturamento.ItemFaturamentoViewLookup ItemFaturamentoLookup { get; set; }

        #endregion

        #region Components

        /// <summary>
        /// Text box and search lookup pair, handed together to ItemFaturamentoViewLookup.
        /// </summary>
        public DevExpress.XtraEditors.TextEdit te_itemfaturamento { get; set; }
        public DevExpress.XtraEditors.SearchLookUpEdit le_itemfaturamento { get; set; }

        public DevExpress.XtraEditors.CalcEdit ce_quantidade { get; set; }

        public DevExpress.XtraEditors.CalcEdit ce_valor { get; set; }

        #endregion

        #region Details

        #endregion

        public OfertaItemfaturamentoViewEdit()
            : base(@"No caption defined.")
        {
            Controller = new OfertaItemFaturamentoController();
        }

        /// <summary>
        /// Returns the controller created in the constructor, which the save actions also use.
        /// </summary>
        public override Dalnovio.Framework.Yoda.YodaController<OfertaItemFaturamentoEntity> GetController()
        {
            return Controller;
        }

        public override string GetCaption()
        {
            return "Cadastro de Itens da Oferta";
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            te_itemfaturamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            le_itemfaturamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            // Plain calculator editors with no lookup attached; Bind sends their values straight
            // to quantidade and valorbase.
            ce_quantidade = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();

            ce_valor = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CalcEdit().Create();
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Three rows are reserved, one per GetRow() chain below: the billing item with its
            // text box, the quantity, and the value.
            LayoutViewEdit.AddRows(3);
            LayoutViewEdit.GetRow().
                NewItem(le_itemfaturamento, 1, 5, 1, true).SetItemText("item de Faturamento", true, false).BackToRow().
                NewItem(te_itemfaturamento, 6, 7, 1, true).BackToRow().
                BackToLayoutControl().
            GetRow().
                NewItem(ce_quantidade, 1, true).SetItemText("Quantidade", true, false).BackToRow().
                BackToLayoutControl().
            GetRow().
                NewItem(ce_valor, 1, true).SetItemText("Valor", true, false).BackToRow().
                BackToLayoutControl().
            Build();

            return LayoutViewEdit;
        }

        public override void Bind(OfertaItemFaturamentoEntity a_entity)
        {
            base.Bind(a_entity);

            BindTo(ce_quantidade, @"quantidade");
            // The value editor writes to valorbase, not to a property named valor.
            BindTo(ce_valor, @"valorbase");
            // Bound through the ItemFaturamento navigation property, while the validator checks
            // the itemfaturamento key.
            BindTo(ItemFaturamentoLookup, "ItemFaturamento");
        }


        public override void RegisterRequestsActions()
        {
            // Insert, update and delete each go to the same controller instance; the as-cast gives
            // null for a sender of another type.
            RegisterRequestEvent(
                  new Dalnovio.Framework.Yoda.YodaViewAutoSaveAction((a_sender) => { return Controller.Insert(a_sender as OfertaItemFaturamentoEntity); })
                , Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Insert);

            RegisterRequestEvent(
                new Dalnovio.Framework.Yoda.YodaViewAutoSaveAction((a_sender) => { return Controller.Update(a_sender as OfertaItemFaturamentoEntity); })
                , Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Update);

            RegisterRequestEvent(
                new Dalnovio.Framework.Yoda.YodaViewAutoSaveAction((a_sender) => { return Controller.Delete(a_sender as OfertaItemFaturamentoEntity); })
                , Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Delete);
        }

        public override Dalnovio.Framework.Yoda.YodaValidator<OfertaItemFaturamentoEntity> GetValidator(Dalnovio.Framework.Yoda.YodaViewAutoSaveRule a_autoSaveAction)
        {
            var oValidator = base.GetValidator(a_autoSaveAction);
            // No checks at all are made on delete.
            if (a_autoSaveAction != Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Delete)
            {
                // Only the billing item is required; a quantity or value of 0 passes validation.
                oValidator.Push(le_itemfaturamento, x => x.itemfaturamento == null || x.itemfaturamento == System.Guid.Empty, "O item de faturamento é obrigatório");
            }
            return oValidator;
        }


        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Needs le_itemfaturamento and te_itemfaturamento from CreateComponents; unlike the
            // typed catalog lookup, no filter is added.
            ItemFaturamentoLookup = new Dalnovio.Feature.ItemFaturamento.ItemFaturamentoViewLookup(this, le_itemfaturamento, te_itemfaturamento);
        }
    }

}
