/*
 * Edits an offer entry in an asset's offer history and hosts, on a Componentes tab, a browser of
 * the component entries that belong to it. The form shows an offer lookup with a companion text
 * editor, a date and an active check box, laid out in four rows with the tab control in the last.
 * RegisterDetailsConstraints ties the browser to the current record's objetoservicohistoricooferta
 * value, and RegisterDetails attaches it to the tab page. Insert, update and delete requests go to
 * the controller; insert and update also require an offer and a date.
 */
using System;

using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Dalnovio.Feature.Produto
{
    public class AtivoHistoricoOfertaViewEdit : YodaViewEdit<AtivoHistoricoOfertaEntity>
    {
        private AtivoHistoricoOfertaController Controller { get; set; }

        public TextEdit te_oferta { get; set; }

        public SearchLookUpEdit le_oferta { get; set; }
        public DateEdit de_data { get; set; }
        public CheckEdit ce_ativa { get; set; }

        private XtraTabControl tc_detalhe { get; set; }

        private XtraTabPage tp_detalhe_componente { get; set; }

        /// <summary>
        /// Created in the constructor so it already exists when RegisterDetailsConstraints and
        /// RegisterDetails reach it.
        /// </summary>
        private AtivoHistoricoOfertaComponenteViewBrowserEditDetail AtivoHistoricoOfertaComponenteViewDetail { get; set; }

        public AtivoHistoricoOfertaViewEdit()
		: base()
        {
            this.Controller = new AtivoHistoricoOfertaController();
            this.AtivoHistoricoOfertaComponenteViewDetail = new AtivoHistoricoOfertaComponenteViewBrowserEditDetail();
        }

        public override YodaController<AtivoHistoricoOfertaEntity> GetController()
        {
            return this.Controller;
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
            var berco = new AtivoHistoricoOfertaComponenteEntity();
            // The value is read through a lambda, so the detail filter follows whatever record
            // GetCurrent returns when the constraint is evaluated, not the record current at
            // registration.
            this.AtivoHistoricoOfertaComponenteViewDetail.PushConstraint("id_objetoservicohistoricooferta", () => { return this.GetCurrent().objetoservicohistoricooferta; }, true);
        }

        public override string GetCaption()
        {
            return "Oferta";
        }

		public override void CreateComponents()
        {
			base.CreateComponents();

			this.te_oferta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create(true);
			this.le_oferta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
			this.de_data = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create(true);
			this.ce_ativa = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");
            this.tc_detalhe = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().Create();
            // The tab page made here is the host that RegisterDetails later hands to the component
            // browser.
            this.tp_detalhe_componente = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Componentes");
        }

        public override Dalnovio.Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
			// The last row holds only the tab control, so the component browser appears below the
			// offer, date and check box.
			this.LayoutViewEdit.AddRows(4)
				.GetRow()
					.NewItem(this.le_oferta, 1, 4, 1, true).SetItemText("Oferta", true, false).BackToRow()
					.NewItem(this.te_oferta, 5, 8, 1, true).BackToRow()
				.BackToLayoutControl()
				.GetRow()
					.NewItem(this.de_data, 1, 12, 1, true).SetItemText("Data", true, false).BackToRow()
				.BackToLayoutControl()
				.GetRow()
					.NewItem(this.ce_ativa, 1, 12, 1, true).SetItemText("Equipamento", true, false).BackToRow()
				.BackToLayoutControl()
                .GetRow()
                    .NewItem(this.tc_detalhe, 1, true).BackToRow()
				.BackToLayoutControl()
				.Build();

			return this.LayoutViewEdit;
        }

        public override void Bind(AtivoHistoricoOfertaEntity a_entity)
		{
			base.Bind(a_entity);
			this.BindTo(this.ce_ativa, nameof(a_entity.ativa));
 			this.BindTo(this.de_data, nameof(a_entity.data));
		}

		public override void RegisterDetails(AtivoHistoricoOfertaEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            // Relies on CreateComponents having created tp_detalhe_componente; the browser is
            // placed inside that page.
            this.RegisterDetail(this.tp_detalhe_componente, this.AtivoHistoricoOfertaComponenteViewDetail);
        }

		public override void RegisterRequestsActions()
		{
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Insert(a_sender as AtivoHistoricoOfertaEntity); }, YodaViewAutoSaveRule.Insert);
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Update(a_sender as AtivoHistoricoOfertaEntity); }, YodaViewAutoSaveRule.Update);
			this.RegisterRequestEvent((object a_sender) => { return this.Controller.Delete(a_sender as AtivoHistoricoOfertaEntity); }, YodaViewAutoSaveRule.Delete);
		}

		public override YodaValidator<AtivoHistoricoOfertaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
			var validator = base.GetValidator(a_autoSaveAction);
			// Deletes skip the required-field rules.
			if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
				// An offer counts as missing when id_oferta is null or Guid.Empty.
				validator.Push(this.le_oferta, x => x.id_oferta == null || x.id_oferta == Guid.Empty, "A oferta é obrigatória");
				validator.Push(this.de_data, x => x.data == null, "A data é obrigatória");
			}
			return validator;
		}

		public override void ConfigureLookups()
		{
			base.ConfigureLookups();
		}
	}
}
