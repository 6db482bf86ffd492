/*
 * Edits one proposal item linked to an offer, with a tab that lists the item's billing entries.
 * CreateComponents builds the editors and GetLayout arranges them. ConfigureLookups then wires the
 * offer lookup to those editors, and Bind ties the lookup and editors to entity fields, so each of
 * these steps depends on the one before it. The offer lookup and the billing detail both filter on
 * values that GetCurrent() returns whenever their constraint lambdas run. Insert, update and
 * delete requests go to PropostaItemOfertaController, and field checks are skipped on delete.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTab;
using Dalnovio.Framework.TableLayoutControl; 
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Feature.Negocio;
namespace Dalnovio.Feature.OrdemExpedicao
{
   public class PropostaItemOfertaViewEdit : YodaViewEdit<PropostaItemEntity>
    {
        PropostaItemOfertaController Controller { get; set; }
        Feature.Negocio.OfertaViewLookup OfertaLookup { get; set; }

        SearchLookUpEdit le_oferta { get; set; }
        TextEdit te_oferta { get; set; }
        CalcEdit ce_quantidade { get; set; }
        CalcEdit ce_valorunitario { get; set; }
        CalcEdit ce_desconto { get; set; }
        ComboBoxEdit cb_finalidade { get; set; }
        XtraTabControl tc_detalhe { get; set; }
        XtraTabPage tp_detalhe_itemfaturamento { get; set; }
        Feature.Negocio.PropostaItemFaturamentoViewBrowserEditDetail ItemfaturamentoViewDetail { get; set; }

        #region YodaViewEdit<PropostaItemEntity> implementation 
		/// <summary>
		/// Creates the controller that GetController returns and the billing detail view that
		/// RegisterDetails places on its tab.
		/// </summary>
		public PropostaItemOfertaViewEdit() : base ("No caption defined.") 
		{
            this.Controller = new PropostaItemOfertaController();

            this.ItemfaturamentoViewDetail = new Feature.Negocio.PropostaItemFaturamentoViewBrowserEditDetail();

        }
        
		public override YodaController<PropostaItemEntity> GetController(){ return Controller; } 

		public override void RegisterDetails(PropostaItemEntity a_entity){
            base.RegisterDetails(a_entity);

			// The detail view is hosted in the tab page made in CreateComponents, so that page
			// must already exist when this runs.
			RegisterDetail(tp_detalhe_itemfaturamento, ItemfaturamentoViewDetail);
		}

		public override string GetCaption(){
			return "Cadastro de itens da proposta";
		}

		public override void CreateComponents() {

            base.CreateComponents();
            le_oferta = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            te_oferta = LayoutControlComponentDesigner.TextEdit().Create(false);
            ce_desconto = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_quantidade = LayoutControlComponentDesigner.CalcEdit().Create();
            ce_valorunitario = LayoutControlComponentDesigner.CalcEdit().Create();
            cb_finalidade = LayoutControlComponentDesigner.ComboBox().Create<FinalidadeItemProposta>(false, true);
            tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            tp_detalhe_itemfaturamento = LayoutControlComponentDesigner.TabControl().CreateTab(tc_detalhe, "Item de Faturamento");

        }

        public override TableLayoutControlDesigner GetLayout() {
            // Reserves four rows, one for each GetRow chain below: offer, amounts, purpose, and
            // the detail tabs.
            LayoutViewEdit.AddRows(4);
            LayoutViewEdit
                .GetRow()
                    .NewItem(le_oferta, 1, 4, 1, true).SetItemText("Oferta", true, false)
                    .BackToRow()
                    .NewItem(te_oferta, 5, 8,  1, true)
                    .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(ce_quantidade, 1,4,  1, true).SetItemText("Quantidade", true, false)
                    .BackToRow()
                    .NewItem(ce_valorunitario, 5, 4,  1, true).SetItemText("Valor Unitário", true, false)
                    .BackToRow()
                    .NewItem(ce_desconto, 9, 4,  1, true).SetItemText("Desconto", true, false)
                    .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(cb_finalidade, 1,4,  1, true).SetItemText("Finalidade", true, false)
                    .BackToRow()
                    .BackToLayoutControl()
                .GetRow()
                    .NewItem(tc_detalhe, 1, true)
                    .BackToRow()
                    .BackToLayoutControl()
                .Build();

            return LayoutViewEdit;

        }

        public override void Bind(PropostaItemEntity a_entity) {
            
            base.Bind(a_entity);
            // Binds the lookup object rather than le_oferta directly, so ConfigureLookups must
            // already have set OfertaLookup.
            BindTo(OfertaLookup, "Oferta");
            BindTo(ce_desconto, "object_valor_desconto");
            BindTo(ce_quantidade, "object_quantidade");
            BindTo(ce_valorunitario, "object_valor_unitario");
            BindTo(cb_finalidade, "finalidade");
            } 
        public override void RegisterDetailsConstraints() {
            base.RegisterDetailsConstraints();
            Feature.Negocio.PropostaItemFaturamentoEntity detail = new Feature.Negocio.PropostaItemFaturamentoEntity();
            // Each lambda calls GetCurrent() when it runs, so the billing detail follows the
            // associated document and item of whichever proposal item is current, not the one
            // present at registration.
            ItemfaturamentoViewDetail.PushConstraint("id_documento", () => { return GetCurrent().id_documento_associado; }, true);
            ItemfaturamentoViewDetail.PushConstraint("id_documento_item", () => { return GetCurrent().documentoitem; }, true);
        }

        public override void RegisterRequestsActions()
        {
            // The as cast hands null to the controller when sender is not a PropostaItemEntity.
            base.RegisterRequestEvent(
                (sender) => Controller.Insert(sender as PropostaItemEntity)
                , YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent(
                (sender) => Controller.Update(sender as PropostaItemEntity)
                , YodaViewAutoSaveRule.Update);

            base.RegisterRequestEvent(
                (sender) => Controller.Delete(sender as PropostaItemEntity)
                , YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<PropostaItemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<PropostaItemEntity> validator = base.GetValidator(a_autoSaveAction);

            // Delete skips these field checks, so an incomplete item can still be removed.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The offer counts as missing when linha_object is null or Guid.Empty.
                validator.Push(le_oferta, x => x.linha_object == null || x.linha_object == Guid.Empty, "A oferta é obrigatória");
                // Zero or negative values fail, so a quantity of 0 is rejected and 1 passes; the
                // unit value follows the same rule, while the discount has no check and may be 0.
                validator.Push(ce_quantidade, x => x.object_quantidade <= 0, "A quantidade é obrigatória");
                validator.Push(ce_valorunitario, x => x.object_valor_unitario <= 0, "O valor unitário é obrigatório");
            }

            return validator;
        }

        public override void ConfigureLookups() {
            base.ConfigureLookups();
       
            // Built from le_oferta and te_oferta, so CreateComponents must have run first.
            OfertaLookup = new Dalnovio.Feature.Negocio.OfertaViewLookup(this, this.le_oferta, this.te_oferta);

            Negocio.OfertaEntity oferta = new Dalnovio.Feature.Negocio.OfertaEntity();

            OfertaLookup.ClearConstraints();
            // Limits the offers to the catalog of the current item, which is read each time the
            // constraint is evaluated.
            this.OfertaLookup.PushConstraint("catalogooferta", () => { return GetCurrent().catalogodeoferta; }, true);

        }

		#endregion
    }
}
