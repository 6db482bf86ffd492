/*
 * Shows a rental invoice record in an edit view whose standard save, remove, refresh and
 * new-record buttons are disabled, so the record is acted on through three buttons: view, cancel
 * and issue. Cancel and issue each send a request through a short-lived APIController using the
 * current record's id and report the result in an alert. Issuing also opens the invoice view and
 * closes the main form. OnChangedCurrent sets which of issue and cancel are enabled from the
 * invoice number and statuses. It also loads the business area whose layout and open-title rule
 * Visualiza and emitirClick read, so those need a current record to have been set first.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Common.Utils;
using Dalnovio.API;
using Dalnovio.Framework.CoreApplication;


namespace Dalnovio.Feature.Contrato
{
	public class FaturaLocacaoViewEdit : YodaViewEdit<FaturaLocacaoEntity>
	{
        /// <summary>
        /// Created in the constructor and returned by GetController, so the base view and Visualiza
        /// use the same controller instance.
        /// </summary>
        private FaturaLocacaoController Controller { get; set; }
        /// <summary>
        /// Business area matched to the current record in OnChangedCurrent; it supplies the invoice
        /// layout and whether issuing is allowed while the title is still open.
        /// </summary>
        private AreaNegocioEntity tiponegocio { get; set; }
		private TextEdit te_numerofatura { get; set; }
		private DateEdit de_emissao { get; set; }
		private DateEdit de_vencimento { get; set; }
		private SimpleButton btn_emitir { get; set; }
		private SimpleButton btn_cancelar { get; set; }
		private SimpleButton btn_visualizar { get; set; }

		public FaturaLocacaoViewEdit()
			: base()
		{
			this.Controller = new FaturaLocacaoController();
		}

		public override YodaController<FaturaLocacaoEntity> GetController()
		{
			return this.Controller;
		}

		#region Layout
		public override void CreateComponents()
		{
			base.CreateComponents();
			this.te_numerofatura = LayoutControlComponentDesigner.TextEdit()
				.Create();
			this.btn_emitir = LayoutControlComponentDesigner.Button()
				.CreateSimpleButton("Emitir", emitirClick);
			this.btn_cancelar = LayoutControlComponentDesigner.Button()
				.CreateSimpleButton("Cancelar", cancelarClick);
			this.btn_visualizar = LayoutControlComponentDesigner.Button()
				.CreateSimpleButton("Visualizar", visualizarClick);
			this.de_emissao = LayoutControlComponentDesigner.DateEdit()
				.Create();
			this.de_vencimento = LayoutControlComponentDesigner.DateEdit()
				.Create();

			// With the standard toolbar actions disabled, the three custom buttons are the way
			// this view changes the record.
			this.LayoutView.sb_save.Enabled = false;
			this.LayoutView.sb_remove.Enabled = false;
			this.LayoutView.sb_refresh.Enabled = false;
			this.LayoutView.sb_new_record.Enabled = false;
		}

		private void visualizarClick(Object sender, EventArgs e)
		{
			Visualiza();					
		}

		/// <summary>
		/// Sends a CancelarFatura request for the current record's id; the APIController is
		/// disposed when the using block ends, whatever the result.
		/// </summary>
		private void cancelarClick(Object sender, EventArgs e)
		{
			using (var apicontroller = new APIController())
			{
				var apicancelarfatura = new CancelarFatura();
				apicancelarfatura.fatura =  this.GetCurrent().id;				
				var resultApi = apicontroller.ExecuteAPI(apicancelarfatura);
				if (resultApi.HasError())
				{
					GUI.AlertMessage("Não foi possível cancelar corretamente!" + resultApi.Mensagem);
				}
				else
				{
                    GUI.AlertMessage("Fatura foi cancelada com sucesso");
				}
			}
		}

        /// <summary>
        /// Two rows, matching AddRows(2): the view, cancel and issue buttons, then the invoice
        /// number, due date and issue date.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
		{
			LayoutViewEdit.AddRows(2);
			LayoutViewEdit.GetRow()
					.NewItem(this.btn_visualizar, 1, 3)
						.BackToRow()
					.NewItem(this.btn_cancelar, 7, 3)
						.BackToRow()
					.NewItem(this.btn_emitir, 10, 3)
						.BackToRow()
						.BackToLayoutControl()

				.GetRow()

					.NewItem(this.te_numerofatura, 1, 4)
					.BackToRow()
					.NewItem(this.de_vencimento, 5, 4)
						.SetItemText("Vencimento", true)
						.BackToRow()
					.NewItem(this.de_emissao, 9, 4)
						.SetItemText("Emissão", true)
					.BackToRow()
					.BackToLayoutControl()

				.Build();

			return LayoutViewEdit;
		}
		#endregion

		#region Bind
        /// <summary>
        /// Binds the editors by property name after the base binding. te_numerofatura shows
        /// numero_mascarado, while OnChangedCurrent tests numero.
        /// </summary>
        public override void Bind(FaturaLocacaoEntity a_entity)
		{
			base.Bind(a_entity);
			BindTo(this.te_numerofatura, "numero_mascarado");
			BindTo(this.de_vencimento, "vencimento");
			BindTo(this.de_emissao, "emissao");

		}

        /// <summary>
        /// Opens the invoice for the current record's title with the business area's rental invoice
        /// layout, so tiponegocio must already have been loaded by OnChangedCurrent.
        /// </summary>
        public void Visualiza()
        {
            this.Controller.VisualizarFatura(GetCurrent().id_titulo, tiponegocio.layout_fatura_locacao);
        }
        public void emitirClick(Object Sender, EventArgs e)
        {
            // Issuing is blocked unless the title is "Quitado" or "Quitado(Renegociado)", or the
            // business area's podegerarfaturatituloaberto is true. For example, a title in any
            // other status is refused when that flag is false.
            if (GetCurrent().situacao_titulo != "Quitado" && GetCurrent().situacao_titulo != "Quitado(Renegociado)" && tiponegocio.podegerarfaturatituloaberto != true)
                GUI.AlertMessage("A fatura só pode ser emitida quando o título estiver quitado");
            else
            {
                using (var apicontroller = new APIController())
                {
                    var apiemitirfatura = new EmitirFatura();
                    apiemitirfatura.fatura = GetCurrent().id;
                    // The issue date sent is always today's date, not the value shown in
                    // de_emissao.
                    apiemitirfatura.data = DateTime.Today;
                    var resultApi = apicontroller.ExecuteAPI(apiemitirfatura);
                    if (resultApi.HasError())
                    {
                        GUI.AlertMessage("Não foi possível emitir corretamente!" + resultApi.Mensagem);
                    }
                    else
                    {
                        GUI.AlertMessage("Emissão foi realizada com sucesso.");

                        Visualiza();

                        // After a successful issue, the invoice is first shown and then the main
                        // form is closed through UpdateUI.
                        YodaExtensionControl.UpdateUI(this.LayoutView.MainForm, () =>
                        {

                            this.LayoutView.MainForm.Close();


                        });
                    }
                }
            }
        }

        public void visualizaClick(Object Sender, EventArgs e)
        {
            Visualiza();
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
        }
        public override void RegisterDetails(FaturaLocacaoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
        }

        /// <summary>
        /// Runs for each new current record. The null check skips everything below, including
        /// loading tiponegocio, while btn_emitir has not been created.
        /// </summary>
        public override void OnChangedCurrent(FaturaLocacaoEntity entity)
        {
            base.OnChangedCurrent(entity);

            if (this.btn_emitir != null)
            {
                // Worked cases: numero "-" enables issue and disables cancel. Numero "123" with
                // title "Quitado" and situacao "Cancelado" enables issue again and disables
                // cancel. The same record with any other situacao disables issue and enables
                // cancel.
                bool faturadoEQuitado = entity.numero != "-" && entity.situacao_titulo == "Quitado";
                bool NaoFaturado = entity.numero == "-";
                bool podeReemitir = faturadoEQuitado && entity.situacao == "Cancelado";
                YodaExtensionControl.UpdateUI(btn_emitir, () => 
                {
                    this.btn_emitir.Enabled = NaoFaturado || podeReemitir;
                });
                YodaExtensionControl.UpdateUI(btn_cancelar, () => 
                {
                    this.btn_cancelar.Enabled = faturadoEQuitado && (entity.situacao != "Cancelado"); 
                });
                // Looks up the business area whose proposta_operacao equals the record's
                // tiponegocio; the freshly created entity is replaced by the repository result.
                var areanegocioRepository = new YodaRepository<AreaNegocioEntity>();
                tiponegocio = new AreaNegocioEntity();
                var proposta_operacao = entity.tiponegocio;
                if (areanegocioRepository != null)
                    tiponegocio = areanegocioRepository.RetriveOne(x => x.proposta_operacao == proposta_operacao);
            }
        }
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();
        }

        public override string GetCaption()
        {
            return "Fatura de Locação";
        }
        #endregion
    }
}
