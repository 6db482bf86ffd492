/*
 * Edit screen for an equipment offer: a catalog lookup restricted to equipment catalogs, code,
 * description, a product lookup, and a tab holding the offer's billing items. The constructor
 * creates the controller and the detail browser. CreateComponents makes the editors, GetLayout
 * places them, ConfigureLookups wires each lookup to its SearchLookUpEdit and TextEdit pair, and
 * Bind attaches editors and lookups to entity properties. Saves go through RegisterRequestsActions
 * to OfertaController after GetValidator's checks, and the detail tab is filtered to the current
 * offer's servicocatalogo.
 */
namespace Dalnovio.Feature.CatalogoOferta
{
    public class OfertaEquipamentoViewEdit : Dalnovio.Framework.Yoda.YodaViewEdit<OfertaEntity>
    {
        #region Controller

        private OfertaController Controller { get; set; }

        #endregion

        #region Lookups

        /// <summary>
        /// Assigned only in ConfigureLookups; Bind passes these to BindTo, so they are null until
        /// that method has run.
        /// </summary>
        private CatalogoOfertaViewLookup CatalogoOfertaLookup { get; set; }
        private Dalnovio.Feature.Produto.ItemViewLookup ItemLookup { get; set; }

        #endregion

        #region Components


        /// <summary>
        /// Each lookup uses a TextEdit and SearchLookUpEdit pair; these stay null until
        /// CreateComponents assigns them.
        /// </summary>
        public DevExpress.XtraEditors.TextEdit te_catalogooferta { get; set; }
        public DevExpress.XtraEditors.SearchLookUpEdit le_catalogooferta { get; set; }

        public DevExpress.XtraEditors.TextEdit te_item { get; set; }
        public DevExpress.XtraEditors.SearchLookUpEdit le_item { get; set; }

        public DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        public DevExpress.XtraEditors.TextEdit te_descricao { get; set; }

        #endregion

        #region Details

        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_item { get; set; }

        /// <summary>
        /// Created in the constructor, earlier than the tab page it is registered on in
        /// RegisterDetails.
        /// </summary>
        private OfertaItemFaturamentoViewBrowserEditDetail OfertaItemFaturamentoViewDetail { get; set; }

        #endregion

        public OfertaEquipamentoViewEdit()
            : base(@"No caption defined.")
        {
            Controller = new OfertaController();

            OfertaItemFaturamentoViewDetail = new OfertaItemFaturamentoViewBrowserEditDetail();
        }

        public override Dalnovio.Framework.Yoda.YodaController<OfertaEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            #region PanelControls
            #endregion

            #region PanelGroupControls
            #endregion

            #region LookUpEdit

            te_catalogooferta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            le_catalogooferta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            te_item = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            le_item = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            te_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
            te_descricao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);

            #endregion

            #region Tabs

            tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            // The tab page is attached to tc_detalhe when it is created; RegisterDetails later
            // places the billing-item browser on it.
            tp_detalhe_item = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Itens de Faturamento");

            #endregion
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Five rows are reserved, matching the five GetRow() chains that follow; changing one
            // means changing the other.
            LayoutViewEdit.AddRows(5);
            // Each GetRow() takes the next reserved row. The catalog and product rows place the
            // lookup before its companion text box, and the tab control fills the last row.
            LayoutViewEdit.GetRow().
                NewItem(le_catalogooferta, 1, 4, 1, true).SetItemText("Catálogo", true, false).BackToRow().
                NewItem(te_catalogooferta, 5, 8, 1, true).BackToRow().
                BackToLayoutControl().
            GetRow().
                NewItem(te_codigo, 1, 12, 1, true).SetItemText("Código", true, false).BackToRow().
                BackToLayoutControl().
            GetRow().
                NewItem(te_descricao, 1, 12, 1, true).SetItemText("Descrição", true, false).BackToRow().
                BackToLayoutControl().
            GetRow().
                NewItem(le_item, 1, 4, 1, true).SetItemText("Produto", true, false).BackToRow().
                NewItem(te_item, 5, 8, 1, true).BackToRow().
                BackToLayoutControl().
            GetRow().
                NewItem(tc_detalhe, 1, true).BackToRow().
                BackToLayoutControl().
            Build();

            return LayoutViewEdit;
        }

        public override void RegisterDetails(OfertaEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            // Registers the billing-item browser under the tab page built in CreateComponents.
            RegisterDetail(tp_detalhe_item, this.OfertaItemFaturamentoViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            OfertaItemFaturamentoEntity oOfertaItemFaturamentoEntity = new OfertaItemFaturamentoEntity();

            // The lambda reads GetCurrent().servicocatalogo each time it is evaluated, so the
            // detail follows whichever offer is current rather than the one present at
            // registration.
            OfertaItemFaturamentoViewDetail.PushConstraint("servicocatalogo", new Dalnovio.Framework.Yoda.YodaViewGetCurrentValue(() => { return GetCurrent().servicocatalogo; }), true);
        }

        public override void Bind(OfertaEntity a_entity)
        {
            base.Bind(a_entity);

            BindTo(te_codigo, @"codigo");
            BindTo(te_descricao, @"descricao");

            // Lookups are bound to the navigation properties CatalogoOferta and Item, not to the
            // raw key columns that the validator checks.
            BindTo(CatalogoOfertaLookup, "CatalogoOferta");
            BindTo(ItemLookup, "Item");
        }

        public override void RegisterRequestsActions()
        {
            // Each save rule is routed to the matching controller method; the as-cast yields null
            // when the sender is not an OfertaEntity.
            RegisterRequestEvent(
                  new Dalnovio.Framework.Yoda.YodaViewAutoSaveAction((a_sender) => { return Controller.Insert(a_sender as OfertaEntity); })
                , Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Insert);

            RegisterRequestEvent(
                new Dalnovio.Framework.Yoda.YodaViewAutoSaveAction((a_sender) => { return Controller.Update(a_sender as OfertaEntity); })
                , Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Update);

            RegisterRequestEvent(
                new Dalnovio.Framework.Yoda.YodaViewAutoSaveAction((a_sender) => { return Controller.Delete(a_sender as OfertaEntity); })
                , Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Delete);
        }

        public override Dalnovio.Framework.Yoda.YodaValidator<OfertaEntity> GetValidator(Dalnovio.Framework.Yoda.YodaViewAutoSaveRule a_autoSaveAction)
        {
            var oValidator = base.GetValidator(a_autoSaveAction);
            // Delete skips the required-field checks, so a record can be removed even with empty
            // fields.
            if (a_autoSaveAction != Dalnovio.Framework.Yoda.YodaViewAutoSaveRule.Delete)
            {
                // A catalog counts as missing when it is null or Guid.Empty; the message is tied
                // to the lookup editor.
                oValidator.Push(le_catalogooferta, x => x.catalogooferta == null || x.catalogooferta == System.Guid.Empty, "O catálogo é obrigatório");
                // Only null or an exact empty string fails, so a code of spaces passes; the
                // description has no check.
                oValidator.Push(te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                oValidator.Push(le_item, x => x.id_item == null || x.id_item == System.Guid.Empty, "O produto é obrigatório");
            }
            return oValidator;
        }


        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // The equipment type fixes the catalog filter applied in
            // CatalogoOfertaViewLookup.RegisterConstraints. The controls must already exist, so
            // this depends on CreateComponents having run.
            CatalogoOfertaLookup = new CatalogoOfertaViewLookup(TipoCatalogo.Equipamento, this, le_catalogooferta, te_catalogooferta);
            ItemLookup = new Dalnovio.Feature.Produto.ItemViewLookup(this, le_item, te_item);
        }
    }

}
