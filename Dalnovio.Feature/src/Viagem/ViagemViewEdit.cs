/*
 * Edit form for a trip (ViagemEntity). It builds the editors and four detail tabs (service orders,
 * team, equipment to deliver, equipment to retrieve), lays them out, binds them to entity fields
 * and sends insert, update and delete through ViagemController. Each detail grid is filtered by
 * the current trip's key, and its buttons, like the remove button, stay enabled only while the
 * trip is Preliminar. The trip-type combo switches which vehicle, date and mileage editors are
 * visible and selects the vehicle rule in validation, which a configuration flag can turn on.
 * Choosing a vehicle forces an immediate update, and a menu action saves the trip and opens an
 * order-generation form.
 */
namespace Dalnovio.Feature.Viagem
{
    using System;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraLayout;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraBars;
    using DevExpress.XtraTab;

    using Dalnovio.Common.Resource;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.Yoda;
    using Dalnovio.Framework.TableLayoutControl;
    using Dalnovio.Feature.Veiculo;
    using Dalnovio.Framework.CoreApplication;
    using Dalnovio.Feature.Configuracoes;
    using Dalnovio.Feature.Contrato;

    public class ViagemViewEdit : YodaViewEdit<ViagemEntity>
    {
        /// <summary>
        /// One controller instance serves GetController, the registered save requests and the
        /// "Gerar e Associar OS" handler.
        /// </summary>
        private ViagemController Controller { get; set; }
        /// <summary>
        /// Created in ConfigureLookups from le_veiculo and te_placa, so it is null until then; Bind
        /// and the event registration both depend on it.
        /// </summary>
        private VeiculoViewLookup VeiculoLookup { get; set; }
        private TextEdit te_codigo { get; set; }
        private SearchLookUpEdit le_veiculo { get; set; }
        private TextEdit te_placa { get; set; }
        private CalcEdit ce_km_inicial { get; set; }
        private CalcEdit ce_km_final { get; set; }
        private XtraTabControl tc_detalhe { get; set; }
        private ComboBoxEdit cb_situacao { get; set; }
        private DateEdit te_data_inicial { get; set; }
        private DateEdit te_cliente_data_inicial { get; set; }
        private DateEdit te_data_final { get; set; }
        private ComboBoxEdit cb_tipoviagem { get; set; }
        private TextEdit te_cliente_placa { get; set; }
        private TextEdit te_cliente_modelo { get; set; }
        private MemoEdit me_observacao { get; set; }
        /// <summary>
        /// These four tab pages are created in CreateComponents and then used as hosts in
        /// RegisterDetails, so CreateComponents must have run first.
        /// </summary>
        private XtraTabPage tp_detalhe_ordemservico { get; set; }
        private XtraTabPage tp_detalhe_equipeviagem { get; set; }
        private XtraTabPage tp_detalhe_entrega_ativobase { get; set; }
        private XtraTabPage tp_detalhe_retirada_ativobase { get; set; }

        /// <summary>
        /// The four detail views are built in the constructor, so they exist before RegisterDetails
        /// and RegisterDetailsConstraints reach them.
        /// </summary>
        private ViagemOrdemServicoViewBrowserEditDetail ViagemOrdemServicoViewBrowserEditDetail { get; set; }
        private ViagemEquipeViewBrowserEditDetail ViagemEquipeViewBrowserEditDetail { get; set; }
        private ViagemAtivoBaseEntregaViewBrowserEditDetail ViagemAtivoBaseEntregaViewBrowserEditDetail { get; set; }
        private ViagemAtivoBaseRetiradaViewBrowserEditDetail ViagemAtivoBaseRetiradaViewBrowserEditDetail { get; set; }

        public ViagemViewEdit() : base()
        {
            this.Controller = new ViagemController();
            this.ViagemOrdemServicoViewBrowserEditDetail = new ViagemOrdemServicoViewBrowserEditDetail();
            this.ViagemEquipeViewBrowserEditDetail = new ViagemEquipeViewBrowserEditDetail();
            this.ViagemAtivoBaseEntregaViewBrowserEditDetail = new ViagemAtivoBaseEntregaViewBrowserEditDetail();
            this.ViagemAtivoBaseRetiradaViewBrowserEditDetail = new ViagemAtivoBaseRetiradaViewBrowserEditDetail();
        }

        public override YodaController<ViagemEntity> GetController()
        {
            return this.Controller;
        }

        public override void RegisterDetails(ViagemEntity a_entity)
        {
            // The base registration runs first, then each detail view is attached to its tab page.
            base.RegisterDetails(a_entity);

            this.RegisterDetail(this.tp_detalhe_ordemservico, this.ViagemOrdemServicoViewBrowserEditDetail);
            this.RegisterDetail(this.tp_detalhe_equipeviagem, this.ViagemEquipeViewBrowserEditDetail);
            this.RegisterDetail(this.tp_detalhe_entrega_ativobase, this.ViagemAtivoBaseEntregaViewBrowserEditDetail);
            this.RegisterDetail(this.tp_detalhe_retirada_ativobase, this.ViagemAtivoBaseRetiradaViewBrowserEditDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            // Each constraint gets a lambda rather than a value, so the key is read from
            // GetCurrent() whenever the detail applies its filter and follows the trip currently
            // loaded. Service orders and team filter on "viagem_id", while both equipment details
            // filter on "viagem".
            base.RegisterDetailsConstraints();

            var ViagemOrdemServicoEntity = new ViagemOrdemServicoEntity();
            this.ViagemOrdemServicoViewBrowserEditDetail.PushConstraint("viagem_id", () =>
            {
                return this.GetCurrent().viagem;
            }, true);

            var ViagemEquipeEntity = new ViagemEquipeEntity();
            this.ViagemEquipeViewBrowserEditDetail.PushConstraint("viagem_id", () =>
            {
                return this.GetCurrent().viagem;
            }, true);

            var ViagemAtivoBaseEntity = new ViagemAtivoBaseEntity();
            this.ViagemAtivoBaseEntregaViewBrowserEditDetail.PushConstraint("viagem", () =>
            {
                return this.GetCurrent().viagem;
            }, true);
            this.ViagemAtivoBaseRetiradaViewBrowserEditDetail.PushConstraint("viagem", () =>
            {
                return this.GetCurrent().viagem;
            }, true);

            // After a service order is inserted, both equipment tabs are reloaded. The handler
            // then reports an "OK" result set.
            this.ViagemOrdemServicoViewBrowserEditDetail.afterinsert = () =>
            {
                this.ViagemAtivoBaseEntregaViewBrowserEditDetail.Refresh();
                this.ViagemAtivoBaseRetiradaViewBrowserEditDetail.Refresh();
                return new Dalnovio.API.APIResultSet() { Codigo = "OK" };
            };

            // Unlike the lambdas above, this assigns the trip current at registration time, so the
            // detail keeps that object until this method runs again.
            this.ViagemOrdemServicoViewBrowserEditDetail.viagem = this.GetCurrent();
        }

        public override void CreateComponents()
        {
            base.CreateComponents();
            
            // An empty code shows "<Automático>" as null text.
            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(false);
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(this.te_codigo, "<Automático>");
            this.le_veiculo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.te_placa = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ce_km_inicial = LayoutControlComponentDesigner.CalcEdit().Create();
            this.ce_km_final = LayoutControlComponentDesigner.CalcEdit().Create();
            this.te_data_inicial = LayoutControlComponentDesigner.DateTimeEdit().Create(true);
            this.te_cliente_data_inicial = LayoutControlComponentDesigner.DateTimeEdit().Create(true);
            this.te_data_final = LayoutControlComponentDesigner.DateTimeEdit().Create(true);
            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            // The status combo is filled from SituacaoViagem and disabled, so the form shows the
            // status but the user cannot pick it.
            this.cb_situacao = LayoutControlComponentDesigner.ComboBox().Create<SituacaoViagem>(false, true);
            this.cb_situacao.Enabled = false;
            this.cb_tipoviagem = LayoutControlComponentDesigner.ComboBox().Create<TipoViagem>(false, true);
            // A change of trip type toggles editor visibility through EventTipoViagemOnChanged.
            // GetValidator also reads this combo directly instead of the entity.
            this.cb_tipoviagem.EditValueChanged += this.EventTipoViagemOnChanged;
            this.te_cliente_modelo = LayoutControlComponentDesigner.TextEdit().Create(true);
            this.te_cliente_placa = LayoutControlComponentDesigner.TextEdit().Create(true);
            // The customer plate accepts at most 7 characters.
            this.te_cliente_placa.Properties.MaxLength = 7;
            this.me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();
            
            // All four tabs live in tc_detalhe, which the layout places as the last full-width
            // row.
            this.tp_detalhe_ordemservico = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Ordens de Serviço");
            this.tp_detalhe_equipeviagem = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Equipe Viagem");
            this.tp_detalhe_entrega_ativobase = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Equipamentos a entregar");
            this.tp_detalhe_retirada_ativobase = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Equipamentos a retirar");
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Six rows are filled in order: code/type/status, vehicle lookup and its plate,
            // mileage and company dates, customer date/plate/model, notes, and the detail tab
            // control.
            this.LayoutViewEdit.AddRows(6);
            this.LayoutViewEdit.GetRow()
                .NewItem(this.te_codigo, 1)
                    .SetItemText("Código")
                    .BackToRow()
                .NewItem(this.cb_tipoviagem, 4)
                    .SetItemText("Forma de Viagem")
                    .BackToRow()
                .NewItem(this.cb_situacao, 10)
                    .SetItemText("Situação")
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.le_veiculo, 1)
                    .SetItemText("Veículo")
                    .BackToRow()
                    .NewItem(this.te_placa, 4, 9)
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.ce_km_inicial, 1)
                    .SetItemText("Km Inicial")
                    .BackToRow()
                .NewItem(this.ce_km_final, 4)
                    .SetItemText("Km Final")
                    .BackToRow()
                .NewItem(this.te_data_inicial, 7)
                    .SetItemText("Data Inicial")
                    .BackToRow()
                .NewItem(this.te_data_final, 10)
                    .SetItemText("Data Final")
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.te_cliente_data_inicial, 1)
                    .SetItemText("Data Inicial")
                    .BackToRow()
                .NewItem(this.te_cliente_placa, 4)
                    .SetItemText("Placa")
                    .BackToRow()
                .NewItem(this.te_cliente_modelo, 7, 6)
                    .SetItemText("Modelo")
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.me_observacao, 1, 12)
                    .SetItemText("Observação")
                    .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.tc_detalhe, 1, 12)
                    .BackToRow()
                .BackToLayoutControl()
                .Build();

                // Adds the "Gerar e Associar OS" menu entry, wired to EventGerarAssociarOnClick.
                this.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_gerar_e_associar_os", "Gerar e Associar OS", SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Clear(), this.EventGerarAssociarOnClick), true, "");

            return this.LayoutViewEdit;
        }

        private void EventGerarAssociarOnClick(object sender, ItemClickEventArgs e)
        {
            // Without a key for the current trip there is nothing to save or link orders to, so
            // the action only shows a message.
            if (this.GetCurrent().KeyIsNull())
            {
                GUI.AlertMessage("Não foi possível recuperar a informação da Viagem.");
            }
            else
            {
                try
                {
                    // The trip is checked with the Insert rule set. Only with zero errors is it
                    // saved and the available contracts queried.
                    var validatorResult = this.GetValidator(YodaViewAutoSaveRule.Insert).Validate(this.GetCurrent(), false);
                    if (validatorResult.Errors.Count == 0)
                    {
                        // The trip is updated before the order form opens, so the form works
                        // against the saved record. The returned result set is not inspected.
                        this.Controller.Update(this.GetCurrent());
                        // The contract query takes two flags, false and true, and an empty result
                        // ends with a message pointing to the shipping panel instead of opening
                        // the form.
                        var contratos = new ItemContratoController().ContratosComItensDisponiveisParaEntrega(false, true);
                        if (contratos.Count == 0)
                        {
                            GUI.AlertMessage($"Não existe item disponível para embarque.{Environment.NewLine}Verifique no painel de expedição.");
                        }
                        else
                        {
                            // The form receives empty GUIDs for its first two arguments and the
                            // current trip's key as the last.
                            var form = new GerarOrdemEntrega(Guid.Empty, Guid.Empty, false, true, this.GetCurrent().viagem);
                            form.CallForm(false, false, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from validation, saving, the query or the form is shown as a
                    // message. The return still lets the finally block run.
                    GUI.AlertMessage(ex.Message);
                    return;
                }
                finally
                {
                    // The service-order grid is refreshed on every path after the key check:
                    // success, validation errors, no contracts, or exception.
                    this.ViagemOrdemServicoViewBrowserEditDetail.Refresh();
                }
            }
        }

        public override void Bind(ViagemEntity a_entity)
        {
            base.Bind(a_entity);
            
            // Field names are passed as strings, so renaming an entity property means updating
            // these literals too.
            base.BindTo(this.te_codigo, "codigo");
            // The vehicle is bound through the lookup object, not through le_veiculo directly, so
            // ConfigureLookups must already have set VeiculoLookup.
            base.BindTo(this.VeiculoLookup, "Veiculo");
            base.BindTo(this.ce_km_inicial, "km_inicial");
            base.BindTo(this.ce_km_final, "km_final");
            base.BindTo(this.cb_situacao, "situacao");
            base.BindTo(this.cb_tipoviagem, "tipoviagem");
            base.BindTo(this.te_data_inicial, "data_inicial");
            base.BindTo(this.te_cliente_data_inicial, "cliente_data_inicial");
            base.BindTo(this.te_data_final, "data_final");
            base.BindTo(this.te_cliente_placa, "veiculocliente_placa");
            base.BindTo(this.te_cliente_modelo, "veiculocliente_modelo");
            base.BindTo(this.me_observacao, "observacao");
        }

        public override void RegisterRequestsActions()
        {
            // Each save rule maps to one controller call. The "as" cast passes null if the sender
            // is not a ViagemEntity.
            base.RegisterRequestEvent((sender) => { return this.Controller.Insert(sender as ViagemEntity); }, YodaViewAutoSaveRule.Insert);
            base.RegisterRequestEvent((sender) => { return this.Controller.Update(sender as ViagemEntity); }, YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent((sender) => { return this.Controller.Delete(sender as ViagemEntity); }, YodaViewAutoSaveRule.Delete);
        }

        public override YodaValidator<ViagemEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<ViagemEntity> validator = base.GetValidator(a_autoSaveAction);
            // Delete gets only the base rules. Insert and Update add the checks below.
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
                // The vehicle requirement applies only when the BloquearViagemSemVeiculo setting
                // is true and a trip type is selected. With no type chosen, neither vehicle rule
                // is added.
                if (new ConfiguracoesController().getConfigurationBool(LocacoesConfig.BloquearViagemSemVeiculo))
                {
                    if (this.cb_tipoviagem.EditValue != null)
                    {
                        if ((TipoViagem)this.cb_tipoviagem.EditValue == TipoViagem.Estabelecimento)
                        {
                            // Each predicate returns true when the entity is invalid. For
                            // Estabelecimento, a null veiculo_id fails; for any other type, a null
                            // or empty customer plate fails.
                            validator.Push(this.le_veiculo, x => x.veiculo_id == null, "Um veiculo deve ser informado para prosseguir com a criação da viagem.");
                        }
                        else
                        {
                            validator.Push(this.te_cliente_placa, x => x.veiculocliente_placa == null || x.veiculocliente_placa == "", "Um veiculo deve ser informado para prosseguir com a criação da viagem.");
                        }
                    }
                }
                // The start date is required for every type, and the mileage and end-date checks
                // apply only to Estabelecimento. For example, km_inicial 1200 and km_final 1150
                // fail, while 1200 and 1250 pass.
                validator.Push(this.te_data_inicial, x => x.data_inicial == null, "A data/hora inicial é obrigatória");
                validator.Push(this.ce_km_final, x => x.tipoviagem == TipoViagem.Estabelecimento && x.km_final < x.km_inicial, "A quilometragem final não pode ser menor que a inicial");
                validator.Push(this.te_data_final, x => x.tipoviagem == TipoViagem.Estabelecimento && x.data_final < x.data_inicial, "A data/hora final não pode ser menor que a inicial");
            }

            return validator;
        }

        /// <summary>
        /// Estabelecimento shows the company vehicle, plate, start and end dates, and mileage. Any
        /// other type shows the customer date, plate and model. A cleared type leaves them as they are.
        /// </summary>
        private void EventTipoViagemOnChanged(object Sender, EventArgs e)
        {
            // A cleared combo returns before the casts below, which would fail on a null
            // EditValue.
            if (this.cb_tipoviagem.EditValue == null)
                return;
            // Three customer editors get one flag and six company-side editors get the opposite
            // flag, so the two groups always switch in opposite directions.
            this.te_cliente_placa.UpdateUI(() => { base.ShowHideControl(this.te_cliente_placa, ((TipoViagem)this.cb_tipoviagem.EditValue) == TipoViagem.Estabelecimento); });
            this.te_cliente_modelo.UpdateUI(() => { base.ShowHideControl(this.te_cliente_modelo, ((TipoViagem)this.cb_tipoviagem.EditValue) == TipoViagem.Estabelecimento); });
            this.te_cliente_data_inicial.UpdateUI(() => { base.ShowHideControl(this.te_cliente_data_inicial, ((TipoViagem)this.cb_tipoviagem.EditValue) == TipoViagem.Estabelecimento); });
            this.le_veiculo.UpdateUI(() => { base.ShowHideControl(this.le_veiculo, ((TipoViagem)this.cb_tipoviagem.EditValue) != TipoViagem.Estabelecimento); });
            this.te_placa.UpdateUI(() => { base.ShowHideControl(this.te_placa, ((TipoViagem)this.cb_tipoviagem.EditValue) != TipoViagem.Estabelecimento); });
            this.te_data_inicial.UpdateUI(() => { base.ShowHideControl(this.te_data_inicial, ((TipoViagem)this.cb_tipoviagem.EditValue) != TipoViagem.Estabelecimento); });
            this.ce_km_inicial.UpdateUI(() => { base.ShowHideControl(this.ce_km_inicial, ((TipoViagem)this.cb_tipoviagem.EditValue) != TipoViagem.Estabelecimento); });
            this.ce_km_final.UpdateUI(() => { base.ShowHideControl(this.ce_km_final, ((TipoViagem)this.cb_tipoviagem.EditValue) != TipoViagem.Estabelecimento); });
            this.te_data_final.UpdateUI(() => { base.ShowHideControl(this.te_data_final, ((TipoViagem)this.cb_tipoviagem.EditValue) != TipoViagem.Estabelecimento); });
        }

        public override void OnChangedCurrent(ViagemEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);

            // Buttons are enabled only while the trip's status is Preliminar; any other status
            // locks all four details and the remove button.
            var enablebuttons = a_entity.situacao == SituacaoViagem.Preliminar;

            // Each detail both stores the flag and applies it now, which keeps the stored value
            // and the visible button state the same.
            this.ViagemOrdemServicoViewBrowserEditDetail.enablebuttons = enablebuttons;
            this.ViagemOrdemServicoViewBrowserEditDetail.EnableButtons(enablebuttons);

            this.ViagemAtivoBaseRetiradaViewBrowserEditDetail.enablebuttons = enablebuttons;
            this.ViagemAtivoBaseRetiradaViewBrowserEditDetail.EnableButtons(enablebuttons);

            this.ViagemEquipeViewBrowserEditDetail.enablebuttons = enablebuttons;
            this.ViagemEquipeViewBrowserEditDetail.EnableButtons(enablebuttons);

            this.ViagemAtivoBaseEntregaViewBrowserEditDetail.enablebuttons = enablebuttons;
            this.ViagemAtivoBaseEntregaViewBrowserEditDetail.EnableButtons(enablebuttons);

            this.LayoutView.sb_remove.Enabled = enablebuttons;
        }

        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // The lookup drives both the search editor and the plate box, so both must exist from
            // CreateComponents before this runs.
            this.VeiculoLookup = new VeiculoViewLookup(this, this.le_veiculo, this.te_placa);
        }

        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();
            base.SetRegisterEvent(() =>
            {
                // Registration skips a missing lookup, but the unregister action calls ClearEvents
                // without a null check, so it assumes ConfigureLookups has run.
                if (this.VeiculoLookup != null)
                    this.VeiculoLookup.RegisterEventOnChanged(this.EventVeiculoLookup_OnChanged);
            });
            base.SetUnregisterEvent(() =>
            {
                this.VeiculoLookup.ClearEvents();
            });
        }

        private void EventVeiculoLookup_OnChanged(VeiculoEntity a_entity)
        {
            // Choosing a vehicle fires the Update request registered in RegisterRequestsActions
            // right away, so the trip is saved without a separate save step.
            base.ForceRequestAction(YodaViewAutoSaveRule.Update);
        }

        public override string GetCaption()
        {
            return "Viagem";
        }
    }
}
