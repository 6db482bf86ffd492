/*
 * Edit form for an offer in the equipment catalogue, with the offer's billing items shown as a
 * child detail in a tab. The overrides build the form in stages: editors are created, placed in a
 * five-row layout, wired to two search lookups and bound to the entity's fields. The billing-item
 * detail is then registered and filtered by the current offer's servicocatalogo. Insert, update
 * and delete go straight to OfertaController, after a validator that requires catalogue, code and
 * product on every action except delete.
 */
using Dalnovio.Framework.Yoda;
using System.Linq.Expressions;
using Dalnovio.Feature.Produto;

namespace Dalnovio.Feature.Negocio
{
    public class OfertaEquipamentoViewEdit : YodaViewEdit<OfertaEntity>
    {
        /// <summary>
        /// The same controller serves GetController and the insert, update and delete requests.
        /// </summary>
        private OfertaController Controller { get; set; }
        /// <summary>
        /// Created in ConfigureLookups and null until then, so the BindTo calls in Bind rely on
        /// ConfigureLookups having run first.
        /// </summary>
        private CatalogoOfertaViewLookup CatalogoOfertaLookup { get; set; }
        private ItemViewLookup ItemLookup { get; set; }
        public DevExpress.XtraEditors.TextEdit te_catalogooferta { get; set; }
        public DevExpress.XtraEditors.SearchLookUpEdit le_catalogooferta { get; set; }
        public DevExpress.XtraEditors.TextEdit te_item { get; set; }
        public DevExpress.XtraEditors.SearchLookUpEdit le_item { get; set; }
        public DevExpress.XtraEditors.TextEdit te_codigo { get; set; }
        public DevExpress.XtraEditors.TextEdit te_descricao { get; set; }
        private DevExpress.XtraTab.XtraTabControl tc_detalhe { get; set; }
        private DevExpress.XtraTab.XtraTabPage tp_detalhe_item { get; set; }
        /// <summary>
        /// Created in the constructor so that it already exists when RegisterDetails and
        /// RegisterDetailsConstraints use it.
        /// </summary>
        private OfertaItemFaturamentoViewBrowserEditDetail OfertaItemFaturamentoViewDetail { get; set; }

        public OfertaEquipamentoViewEdit()
            : base("No caption defined.")
        {
            Controller = new OfertaController();
            OfertaItemFaturamentoViewDetail = new OfertaItemFaturamentoViewBrowserEditDetail();
        }

        public override YodaController<OfertaEntity> GetController()
        {
            return this.Controller;
        }

        /// <summary>
        /// ConfigureLookups passes le_catalogooferta, te_catalogooferta, le_item and te_item to the
        /// lookups, so these editors must be created here first.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            te_catalogooferta = Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            le_catalogooferta = Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_item = Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            le_item = Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_codigo = Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            te_descricao = Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            this.tc_detalhe = Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            // This tab page belongs to tc_detalhe and later hosts the billing-items detail.
            this.tp_detalhe_item = Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens de Faturamento");
        }

        public override Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
            // Adds five rows, one for each GetRow block below: catalogue, code, description,
            // product and the detail tab control.
            this.LayoutViewEdit.AddRows(5);

            this.LayoutViewEdit
                .GetRow()
                .NewItem(le_catalogooferta, 1, 4, 1)
                .SetItemText("Catálogo")
                .BackToRow()
                .NewItem(te_catalogooferta, 5, 8, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_codigo, 1, 12, 1)
                .SetItemText("Código")
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(te_descricao, 1, 12, 1)
                .SetItemText("Descrição")
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(le_item, 1, 4, 1)
                .SetItemText("Produto")
                .BackToRow()
                .NewItem(te_item, 5, 8, 1)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow()
                .NewItem(this.tc_detalhe, 1)
                .BackToRow()
                .BackToLayoutControl()

                .Build();

            return this.LayoutViewEdit;
        }



        public override void RegisterDetails(OfertaEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            // The billing-items detail is placed inside the tab created in CreateComponents.
            base.RegisterDetail(this.tp_detalhe_item, OfertaItemFaturamentoViewDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            // This instance exists only to give nameof a target; the constraint key is the string
            // "servicocatalogo".
            var t_item = new OfertaItemFaturamentoEntity();
            // The lambda reads servicocatalogo from whichever offer is current when it is
            // evaluated, so the detail follows the loaded offer rather than a value fixed now.
            OfertaItemFaturamentoViewDetail.PushConstraint(nameof(t_item.servicocatalogo), new YodaViewGetCurrentValue(() => this.GetCurrent().servicocatalogo));
        }

        public override void Bind(OfertaEntity a_entity)
        {
            base.Bind(a_entity);

            BindTo(te_codigo, "codigo");
            BindTo(te_descricao, "descricao");
            this.BindTo(this.CatalogoOfertaLookup, "CatalogoOferta");
            this.BindTo(this.ItemLookup, "Item");
        }

        public override void RegisterRequestsActions()
        {
            // The sender is cast with as, so a sender that is not an OfertaEntity reaches the
            // controller as null.
            this.RegisterRequestEvent((a_sender) => this.Controller.Insert(a_sender as OfertaEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent((a_sender) => this.Controller.Update(a_sender as OfertaEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent((a_sender) => this.Controller.Delete(a_sender as OfertaEntity), YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<OfertaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            var t_validator = base.GetValidator(a_autoSaveAction);

            // Deletes skip these checks. Each predicate describes the invalid state, so a code of
            // null or "" flags te_codigo with "O código é obrigatório".
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                t_validator.Push(this.le_catalogooferta, x => x.catalogooferta == null || x.catalogooferta == System.Guid.Empty, "O catálogo é obrigatório");
                t_validator.Push(this.te_codigo, x => x.codigo == null || x.codigo == string.Empty, "O código é obrigatório");
                t_validator.Push(this.le_item, x => x.id_item == null || x.id_item == System.Guid.Empty, "O produto é obrigatório");
            }

            return t_validator;
        }
        
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // The catalogue lookup is limited to TipoCatalogo.Equipamento. Each lookup pairs a
            // search lookup with the text edit beside it.
            this.CatalogoOfertaLookup = new CatalogoOfertaViewLookup(TipoCatalogo.Equipamento, this, le_catalogooferta, te_catalogooferta);
            this.ItemLookup = new ItemViewLookup(this, le_item, te_item);
         
        }
    }
}
