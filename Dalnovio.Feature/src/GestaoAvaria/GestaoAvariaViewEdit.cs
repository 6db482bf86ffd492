/*
 * Edit screen for a damage-management record ("Gestão de Avaria"), tied to a pickup service order
 * (OS) and to one asset from that order. Choosing an OS fills the contract, date and asset fields
 * and limits the asset lookup to that OS's equipment. OnChangedCurrent is the central refresh: it
 * locks fields and shows or hides the popup-menu actions based on the processed flag, the
 * treatment and the stored RPS and invoice ids. The menu actions (close, undo close, generate RPS,
 * generate invoice, print) call the controller and then call OnChangedCurrent again, so visibility
 * stays in step with the record. Menu visibility is set by position, so the order in which
 * GetLayout adds items matters.
 */
using Microsoft.Reporting.WinForms;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using Dalnovio.API;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.GestaoAvaria
{
    public class GestaoAvariaViewEdit : YodaViewEdit<GestaoAvariaEntity>
    {
        /// <summary>
        /// Handles insert and update in RegisterRequestsActions; the other actions create their own
        /// controller instances.
        /// </summary>
        private GestaoAvariaController Controller { get; set; }

        /// <summary>
        ///  Lookup de Ordem de Serviço
        /// </summary>
        private OrdemServicoViewLookup OrdemServicoLookup { get; set; }

        /// <summary>
        /// Campo de Seleção do Ativo
        /// </summary>
        private YodaViewLookup<BaseAtivoEntity> AtivoLookup { get; set; }

        /// <summary>
        /// Campo de Número
        /// </summary>
        private DevExpress.XtraEditors.TextEdit te_numero { get; set; }

        /// <summary>
        /// Campo de Número do Contrato
        /// </summary>
        private DevExpress.XtraEditors.TextEdit te_contrato { get; set; }

        /// <summary>
        /// Campo de seleção do Ativo
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_ativo { get; set; }

        /// <summary>
        /// Combo de Tratamento
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cb_tratamento { get; set; }

        /// <summary>
        /// Campo de seleção da Ordem de serviço de retirada
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit le_ordemservico_retirada { get; set; }

        /// <summary>
        /// Campo de Data contendo a data da OS
        /// </summary>
        private DevExpress.XtraEditors.TextEdit de_ordemservico_retirada_data { get; set; }

        /// <summary>
        /// Campo de Observação
        /// </summary>
        private DevExpress.XtraEditors.MemoEdit me_observacao { get; set; }

        /// <summary>
        /// Child grid of charge items. It is filtered to the current record by the constraint in
        /// RegisterDetailsConstraints and locked once the record is processed.
        /// </summary>
        private GestaoAvariaItemViewBrowserEditDetail GestaoAvariaItemDetail { get; set; }

        private XtraTabControl tc_detalhe { get; set; }
        private XtraTabPage tp_detalhe_itens { get; set; }

 

        public bool livre_edicao { get; set; }

        public GestaoAvariaViewEdit()
            : base("No caption defined.")
        {
            // The items detail is created here, before the layout exists, so RegisterDetails and
            // RegisterDetailsConstraints can attach it later.
            this.Controller = new GestaoAvariaController();
            this.GestaoAvariaItemDetail = new GestaoAvariaItemViewBrowserEditDetail();
            this.livre_edicao = false;                       
        }

        public override string GetCaption()
        {
            return "Gestão de Avaria";
        }

        /// <summary>
        /// Builds the editors only; placement happens in GetLayout and data binding in Bind.
        /// </summary>
        public override void CreateComponents()
        {
            base.CreateComponents();

            this.te_numero = LayoutControlComponentDesigner.TextEdit().Create();
            // New records have no number yet, so the empty editor shows this placeholder until the
            // saved number is bound.
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(this.te_numero, "<Automático>");

            this.te_contrato = LayoutControlComponentDesigner.TextEdit().Create();

            this.le_ativo = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            // Starts disabled; RecarregarAtivosDaOS enables it only after an OS that has equipment
            // is chosen on a new, unprocessed record.
            this.le_ativo.Enabled = false;

            this.le_ordemservico_retirada = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            this.de_ordemservico_retirada_data = LayoutControlComponentDesigner.DateEdit().Create();            

            // The combo is filled from the TipoTratamentoCobranca enum values; the validator
            // treats an empty value as missing.
            this.cb_tratamento = LayoutControlComponentDesigner.ComboBox().Create<TipoTratamentoCobranca>(false, true);

            this.me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();

            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();
            this.tp_detalhe_itens = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens");
            this.tp_detalhe_itens.Name = "ItemContrato";
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Six rows are added, one for each GetRow call in the chain below; adding a row to the
            // chain needs this count changed too.
            this.LayoutViewEdit.AddRows(6);
              this.LayoutViewEdit
                .GetRow().NewItem(this.te_numero,1,3).SetItemText("Número")
                .BackToRow().BackToLayoutControl()
              .GetRow().NewItem(this.te_contrato).SetItemText("Contrato")
                .BackToRow().NewItem(this.le_ordemservico_retirada, 7, 6).SetItemText("Ordem Serviço")
                .BackToRow().BackToLayoutControl()
              .GetRow().NewItem(this.le_ativo).SetItemText("Ativo")
                .BackToRow().NewItem(this.de_ordemservico_retirada_data, 7, 6).SetItemText("Data OS")
                .BackToRow().BackToLayoutControl()
              .GetRow().NewItem(this.cb_tratamento).SetItemText("Tratamento")
                .BackToRow().BackToLayoutControl()
              .GetRow().NewItem(this.me_observacao, 1, 12).SetItemText("Observação")
                .BackToRow().BackToLayoutControl()
              .GetRow().NewItem(this.tc_detalhe, 1, 12).SetItemText("", false, false)
                .BackToRow().BackToLayoutControl()
              .Build();


            // The order of these AddItemMenu calls sets the ItemLinks indexes used in
            // OnChangedCurrent: Encerrar 0, Desfazer 1, Gerar Faturamento 2, invoice 3 when
            // configured, and then the report at 3 or 4.
            this.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_Encerrar", "Encerrar", null,
           new DevExpress.XtraBars.ItemClickEventHandler(Encerrar)), true);
            this.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_DesfazerEncerramento", "Desfazer Encerramento", null,
           new DevExpress.XtraBars.ItemClickEventHandler(DesfazerEncerramento)), true);
            this.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_gerarRPS", "Gerar Faturamento", null,
           new DevExpress.XtraBars.ItemClickEventHandler(GerarRPS)), true);
            // The invoice item exists only when the configuration enables billing documents. That
            // shifts the report item's index (see IndexBtnImprimirRelatorio).
            if (new ConfiguracoesController().GeraDocumentoCobranca())
                this.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_gerarFatura", CaptionBtnGerarFatura(), null,
               new DevExpress.XtraBars.ItemClickEventHandler(GerarFatura)), true);
            this.AddItemMenu(YodaUtilPopupMenu.NewItem("bt_ImprimirRelatorio", "Imprimir Relatório", null,
            new DevExpress.XtraBars.ItemClickEventHandler(EventImprimirRelatorioOnClick)), true);



            return base.GetLayout();
        }
        /// <summary>
        /// Generates the damage invoice after checking the item rule, the presence of an OS, that
        /// the OS has equipment, and that the chosen asset belongs to that OS.
        /// </summary>
        private void GerarFatura(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!PodeProsseguir())
                return;

            var entity = GetCurrent();

            // The invoice needs the pickup OS; without one it stops before any data is read.
            if (entity.ordemservico_retirada == Guid.Empty)
            {
                GUI.AlertMessage("Selecione uma Ordem de Serviço para gerar a Pré-fatura de Avaria.");
                return;
            }

            // Same equipment query as in RecarregarAtivosDaOS: it skips null or empty ids and
            // removes duplicates, so two OS lines for one asset count once.
            var equipamentoIds = new OrdemServicoObjetoServicoController()
                .RetriveAll(x => x.ordemservico_id == entity.ordemservico_retirada)
                .Where(x => x.objetoservicobase_id.HasValue && x.objetoservicobase_id != Guid.Empty)
                .Select(x => x.objetoservicobase_id.Value)
                .Distinct()
                .ToList();

            if (equipamentoIds.Count == 0)
            {
                GUI.AlertMessage("Não foram localizados equipamentos para geração da Pré-fatura. Verifique os equipamentos da Ordem de Serviço.");
                return;
            }

            // The check is skipped when no asset is set. It blocks only when an asset is chosen
            // that is not among the OS equipment.
            if (entity.objetoservicobase != Guid.Empty && !equipamentoIds.Contains(entity.objetoservicobase))
            {
                GUI.AlertMessage("O ativo selecionado na avaria não foi localizado nos equipamentos da Ordem de Serviço.");
                return;
            }

            var controller = new GestaoAvariaController();
            var result = controller.GerarFatura(entity);
            if (result.HasError())
            {
                GUI.ErrorMessage("Não foi possível gerar a fatura. Mensagem original: " + result.Mensagem);
                return;
            }

            GUI.InfoMessage("Geração da fatura realizada com sucesso.");

            var itemUnico = entity.gestao_avaria;

            // Reloads the record by its key to get the id_fatura written by the controller.
            // OnChangedCurrent then hides the invoice action, because id_fatura now has a value.
            var gestaoAvariaAtualizada = GetController().RetriveAll(x => x.gestao_avaria == itemUnico).FirstOrDefault();
            if (gestaoAvariaAtualizada != null)
            {
                GetCurrent().id_fatura = gestaoAvariaAtualizada.id_fatura;
                this.OnChangedCurrent(GetCurrent());
            }
            else
            {
                ((DevExpress.XtraBars.PopupMenu)this.LayoutView.pm_action).ItemLinks[3].Visible = false;
            }


        }
        /// <summary>
        /// Generates the RPS/DPS billing. On success it reloads the record to copy id_rps into the
        /// current entity, so OnChangedCurrent hides item 2 (shown only while id_rps is empty).
        /// </summary>
        private void GerarRPS(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!PodeProsseguir())
                return;

            var controller = new GestaoAvariaController();
            var result = controller.GerarRPS(GetCurrent());
            if (result.HasError())
              GUI.ErrorMessage("Não foi possível gerar o faturamento. Mensagem original: " + result.Mensagem);
            else
            {
                GUI.InfoMessage("Geração de RPS/DPS realizada com sucesso.");

                var itemUnico = GetCurrent().gestao_avaria;

                var gestaoAlertaAtualizada = GetController().RetriveAll(x => x.gestao_avaria == itemUnico).FirstOrDefault();
                if (gestaoAlertaAtualizada != null)
                {
                    GetCurrent().id_rps = gestaoAlertaAtualizada.id_rps;
                    this.OnChangedCurrent(GetCurrent());
                }
                else
                {
                    ((DevExpress.XtraBars.PopupMenu)this.LayoutView.pm_action).ItemLinks[2].Visible = false;
                }

            }


        }
        /// <summary>
        /// Undoes the close. It is refused while an RPS or an invoice id is stored, so billed
        /// records stay processed. It does not run the PodeProsseguir item check.
        /// </summary>
        private void DesfazerEncerramento(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var controller = new GestaoAvariaController();

            if (GetCurrent().id_rps != null)
            {
                GUI.ErrorMessage("Não é possível desfazer o encerramento, pois existe um faturamento aberto.");
            }
            else if (GetCurrent().id_fatura != null)
            {
                GUI.ErrorMessage("Não é possível desfazer o encerramento, pois existe um faturamento de avaria aberto.");
            }
            else
            {
                var result = controller.Desprocessar(GetCurrent());
                if (result.HasError())
                {
                    GUI.ErrorMessage("Não foi possível desfazer o encerramento. Mensagem original: " + result.Mensagem);
                    return;
                }

                GUI.InfoMessage("Encerramento desfeito com sucesso.");
                // Clears the flag locally instead of reloading. OnChangedCurrent then re-enables
                // the editors and swaps Encerrar and Desfazer in the menu.
                GetCurrent().processado = false;
                OnChangedCurrent(GetCurrent());
            }
        }
        /// <summary>
        /// Closes (processes) the record. On success it marks the in-memory entity processed, so
        /// OnChangedCurrent locks the editors and the items grid and shows the billing actions.
        /// </summary>
        private void Encerrar(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!PodeProsseguir())
                return;

            GestaoAvariaController g = new GestaoAvariaController();

            var result = g.Processar(GetCurrent());
            if (result.HasError())            
                GUI.ErrorMessage("Não foi possível realizar o encerramento. Mensagem original: " + result.Mensagem);                        
            else
            {                
                GUI.InfoMessage("Encerramento realizado com sucesso");
                GetCurrent().processado = true;
                OnChangedCurrent(GetCurrent());
            }            
        }
        /// <summary>
        /// Shared guard for Encerrar, GerarRPS and GerarFatura. A charged-fee treatment
        /// (TaxaCobrada) needs at least one stored item; other treatments always pass. The item
        /// count comes from the database, so unsaved grid rows do not count.
        /// </summary>
        private bool PodeProsseguir()
        {
            var controller = new GestaoAvariaItemController();
            var id_gestaoavaria = GetCurrent().gestao_avaria;
            var quantidade_itens = controller.RetriveAll(x => x.gestao_avaria == id_gestaoavaria).Count;

            if (GetCurrent().tratamento == TipoTratamentoCobranca.TaxaCobrada && quantidade_itens <= 0)
            {
                GUI.AlertMessage("Não é possível encerrar a Gestão de Avaria com Taxa Cobrada sem informar os itens");
                return false;
            }            

            return true;
        }

        /// <summary>
        /// Runs after every load and after each menu action. It resyncs the asset lookup, then
        /// applies field locks and menu visibility from the entity state.
        /// </summary>
        public override void OnChangedCurrent(GestaoAvariaEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);

            // Only saved records that have an OS reload the asset filter. Passing false keeps the
            // saved asset instead of clearing it as a fresh OS choice would.
            if (!a_entity.KeyIsNull() && a_entity.ordemservico_retirada != Guid.Empty)
            {
                // The asset id is read before the reload, so SincronizarAtivoVisual restores that
                // same stored asset into the editor.
                var ativoSelecionadoNaAvaria = a_entity.objetoservicobase;
                RecarregarAtivosDaOS(a_entity.ordemservico_retirada, false);
                SincronizarAtivoVisual(a_entity, ativoSelecionadoNaAvaria);
            }              

            if (this.cb_tratamento != null)
            {
                // The OS can be changed only on a new, unprocessed record. Saved records keep
                // their OS.
                var podeSelecionarOS = a_entity.KeyIsNull() && !a_entity.processado;
                cb_tratamento.UpdateUI(() =>
                {
                    this.cb_tratamento.Enabled = !a_entity.processado;
                    this.me_observacao.Enabled = !a_entity.processado;
                    this.le_ordemservico_retirada.Enabled = podeSelecionarOS;
                    // This can only keep or remove the enabled state that RecarregarAtivosDaOS
                    // set; it never turns the asset editor on by itself.
                    this.le_ativo.Enabled = this.le_ativo.Enabled && podeSelecionarOS && !a_entity.ordemservico_retirada.Equals(Guid.Empty);
                });
                // Both the flag and the call are set, so the detail's buttons match the processed
                // state now and on its own later refreshes.
                this.GestaoAvariaItemDetail.enablebuttons = !a_entity.processado;
                this.GestaoAvariaItemDetail.EnableButtons(!a_entity.processado);
                ((DevExpress.XtraBars.PopupMenu)this.LayoutView.pm_action).ItemLinks[0].Visible = !a_entity.processado;
                ((DevExpress.XtraBars.PopupMenu)this.LayoutView.pm_action).ItemLinks[1].Visible = a_entity.processado;
                ((DevExpress.XtraBars.PopupMenu)this.LayoutView.pm_action).ItemLinks[2].Visible =
                    a_entity.processado && 
                    a_entity.tratamento == TipoTratamentoCobranca.TaxaCobrada &&
                    ! a_entity.id_rps.HasValue;

                // Item 3 is the invoice action only when billing documents are enabled. Otherwise
                // index 3 is the report item, handled on the next line.
                if (new ConfiguracoesController().GeraDocumentoCobranca())
                    ((DevExpress.XtraBars.PopupMenu)this.LayoutView.pm_action).ItemLinks[3].Visible = ! a_entity.id_fatura.HasValue;

                ((DevExpress.XtraBars.PopupMenu)this.LayoutView.pm_action).ItemLinks[IndexBtnImprimirRelatorio()].Visible = a_entity.processado && a_entity.tratamento == TipoTratamentoCobranca.TaxaCobrada;
            }            
        }
        /// <summary>
        /// Gives the report item's menu position: 3 plus 1 when the invoice item was added. With
        /// billing documents enabled it returns 4, otherwise 3.
        /// </summary>
        private int IndexBtnImprimirRelatorio()
        {
             return  3 +((new ConfiguracoesController().GeraDocumentoCobranca()) ? 1 : 0);
        }
        /// <summary>
        /// Fills a typed report dataset with one header row and one row per item and shows it in
        /// the report viewer dialog. The data source names "Geral" and "Itens" must match the
        /// datasets declared in GestaoAvaria.rdlc.
        /// </summary>
        public void EventImprimirRelatorioOnClick(Object Sender, EventArgs e)
        {
           
            LocalReport Relatorio = new LocalReport();
            Relatorios.GestaoAvaria DadosProp = new Relatorios.GestaoAvaria();
            Relatorios.GestaoAvaria.geralRow geral = this.GetGeralRow(DadosProp);

            DadosProp.geral.AddgeralRow(geral);

            this.GetItensRow(DadosProp);

           

            Relatorio.DataSources.Add(new ReportDataSource("Geral", DadosProp.geral));
            Relatorio.DataSources.Add(new ReportDataSource("Itens", DadosProp.itens));


            // Relative file name; the report definition is loaded from this path when the viewer
            // renders.
            Relatorio.ReportPath = "GestaoAvaria.rdlc";
            Visualizador VisualizarRelatorio = new Visualizador(Relatorio);
            VisualizarRelatorio.ShowDialog();
        }
        /// <summary>
        /// Builds the header row from the current entity and computes the totals from the stored
        /// items.
        /// </summary>
        private Relatorios.GestaoAvaria.geralRow GetGeralRow(Relatorios.GestaoAvaria dadosProp)
        {
            Relatorios.GestaoAvaria.geralRow geralrow = (Relatorios.GestaoAvaria.geralRow)((System.Data.DataTable)dadosProp.geral).NewRow();
           
            geralrow.estabelecimento_nomefantasia = GetCurrent().estabelecimento_nomefantasia;



            geralrow.ativo_numeroserie = GetCurrent().ativo_numeroserie;
            geralrow.avaria_numero = GetCurrent().numero;
            geralrow.cliente_documento = GetCurrent().cliente_documento;
            geralrow.cliente_email = GetCurrent().cliente_email;
            geralrow.cliente_nomefantasia = GetCurrent().cliente_nomefantasia;
            geralrow.cliente_razaosocial = GetCurrent().cliente_razaosocial;
            geralrow.contrato_codigo = GetCurrent().contrato_codigo;
            // The date is passed to the report as preformatted text (day/month/year), not as a
            // date value.
            geralrow.os_retirada_data = GetCurrent().os_data.ToString("dd/MM/yyyy");
            geralrow.os_endereco = GetCurrent().os_endereco;

            var controller = new GestaoAvariaItemController();
            var id_gestaoavaria = GetCurrent().gestao_avaria;
            // Sums ValorTotal over the items stored in the database; with no items the sum is 0
            // and so are both amounts below.
            Decimal valor_total_itens = controller.RetriveAll(x => x.gestao_avaria == id_gestaoavaria).Sum(x => x.ValorTotal);
            geralrow.valor_total_itens = valor_total_itens;
            // ISS is 5% of the item total. Example: items of 200.00 give valor_iss 10.00 and
            // valor_total_com_iss 210.00.
            geralrow.valor_iss = valor_total_itens * (decimal)0.05;
            geralrow.valor_total_com_iss = valor_total_itens + geralrow.valor_iss;

            return geralrow;
        }

        /// <summary>
        /// Adds one report row per stored item of the current record. Each item's ItemFaturamento
        /// supplies the code (servico) and description.
        /// </summary>
        private void GetItensRow(Relatorios.GestaoAvaria dadosProp)
        {
            var controller = new GestaoAvariaItemController();
            var id_gestaoavaria = GetCurrent().gestao_avaria;
            var listItens = controller.RetriveAll(x => x.gestao_avaria == id_gestaoavaria);
            listItens.ForEach(x => {
                Relatorios.GestaoAvaria.itensRow itemRow = (Relatorios.GestaoAvaria.itensRow)dadosProp.itens.NewRow();
                itemRow.item_codigo = x.ItemFaturamento.servico;
                itemRow.item_descricao = x.ItemFaturamento.descricao;
                itemRow.item_quantidade = x.quantidade;
                itemRow.item_valor_unitario = x.valor_unitario;
                itemRow.item_valor_total = x.ValorTotal;
                dadosProp.itens.AdditensRow(itemRow);
            });
        }

        /// <summary>
        /// Binds controls to entity properties by name. The two lookups bind to the Ativo and
        /// OrdemServico properties, not to the raw id fields.
        /// </summary>
        public override void Bind(GestaoAvariaEntity a_entity)
        {
            base.Bind(a_entity);

            base.BindTo(this.te_numero, "numero");
            base.BindTo(this.te_contrato, "contrato_codigo");
            base.BindTo(this.AtivoLookup, "Ativo");
            base.BindTo(this.OrdemServicoLookup, "OrdemServico");
            base.BindTo(this.de_ordemservico_retirada_data, "os_data");
            base.BindTo(this.cb_tratamento, "tratamento");
            base.BindTo(this.me_observacao, "observacao");
        }

        /// <summary>
        /// Creates the OS lookup, limited to the user's establishment and to pickup or
        /// pickup-exchange OS categories, and the asset lookup, which RecarregarAtivosDaOS filters
        /// later.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            OrdemServicoLookup = new OrdemServicoViewLookup(this, le_ordemservico_retirada, null);
            OrdemServicoLookup.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<OrdemServicoEntity>("estabelecimento_id", false));

            var categoriasRetirada = new OrdemServicoCategoriaController()
                .RetriveAll(x => x.tipo == OrdemServicoCategoria.Retirada || x.tipo == OrdemServicoCategoria.RetiradaTroca)
                .Select(x => x.os_categoria)
                .Distinct()
                .ToList();

            if (categoriasRetirada.Count > 0)
            {
                // Builds an SQL IN list of quoted ids. Example: two categories give
                // "('id1','id2')".
                var IdsInPostgreSQLFormat = "('" + String.Join("','", categoriasRetirada.Select(x => x.ToString())) + "')";
                OrdemServicoLookup.PushCondition(new YodaExpConditionIn<OrdemServicoEntity>("os_categoria", IdsInPostgreSQLFormat));
            }
            else
                OrdemServicoLookup.PushCondition(new YodaExpConditionEquals<OrdemServicoEntity>("os_categoria", "'" + Guid.Empty.ToString() + "'"));            

            AtivoLookup = new EquipamentoViewLookup(this, le_ativo, null);            
        }

        /// <summary>
        /// Save handlers for insert and update. A failure shows the controller's message, or a
        /// default one when it is empty. The result is returned to the framework either way.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            this.RegisterRequestEvent((object a_sender) =>
            {
                var result = this.Controller.Insert(a_sender as GestaoAvariaEntity);
                if (result.HasError())
                {
                    GUI.AlertMessage(String.IsNullOrEmpty(result.Mensagem) ? "Não foi possível gravar a Gestão de Avaria." : result.Mensagem);
                }
                return result;
            }, YodaViewAutoSaveRule.Insert);

            this.RegisterRequestEvent((object a_sender) =>
            {
                var result = this.Controller.Update(a_sender as GestaoAvariaEntity);
                if (result.HasError())
                {
                    GUI.AlertMessage(String.IsNullOrEmpty(result.Mensagem) ? "Não foi possível gravar a Gestão de Avaria." : result.Mensagem);
                }
                return result;
            }, YodaViewAutoSaveRule.Update);
        }

        public override void RegisterDetails(GestaoAvariaEntity a_entity)
        {
            base.RegisterDetails(a_entity);
            this.RegisterDetail(this.tp_detalhe_itens, this.GestaoAvariaItemDetail);
        }

        /// <summary>
        /// Each Push takes a control, a predicate that is true when the entity is invalid, and the
        /// message shown on that control. No rule applies on delete.
        /// </summary>
        public override YodaValidator<GestaoAvariaEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<GestaoAvariaEntity> _validator = base.GetValidator(a_autoSaveAction);

            if (!(a_autoSaveAction == YodaViewAutoSaveRule.Delete))
            {
                // Observation is required only for a waived-fee treatment (TaxaLiberada). Both
                // sides are cast to int? so a null treatment compares as not equal instead of
                // failing.
                _validator.Push(this.me_observacao, x => (int?)x.tratamento == (int?)TipoTratamentoCobranca.TaxaLiberada && (x.observacao == null || x.observacao.Length == 0), "A observação é obrigatória quando há liberação da taxa.");
                _validator.Push(this.cb_tratamento, x => x.tratamento == null, "O tratamento é obrigatório.");
                _validator.Push(this.le_ordemservico_retirada, x => x.ordemservico_retirada == Guid.Empty, "A OS de retirada é obrigatória.");
                // The contract comes from the chosen OS. An OS with no contract sets Guid.Empty in
                // PreencherDadosPorOS and is rejected here.
                _validator.Push(this.te_contrato, x => x.contrato == Guid.Empty, "O contrato da OS é obrigatório.");
                _validator.Push(this.le_ativo, x => x.objetoservicobase == Guid.Empty, "O ativo da OS é obrigatório.");
            }            

            return _validator;
        }

        /// <summary>
        /// Links new items to the parent record. The delegate reads the current key each time it is
        /// called, so the constraint follows whichever record is loaded.
        /// </summary>
        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            var item = new GestaoAvariaItemEntity();

            this.GestaoAvariaItemDetail.PushConstraint(nameof(item.gestao_avaria), new YodaViewGetCurrentValue(() =>
            {
                return this.GetCurrent().gestao_avaria;
            }), true);            
        }

        /// <summary>
        /// Reacts to an OS choice. Clearing the lookup resets all OS data. Otherwise the full OS is
        /// reloaded by id, falling back to the lookup's entity if that returns null, before it is
        /// copied in.
        /// </summary>
        private void EventOrdemServicoOnChanged(OrdemServicoEntity a_entity)
        {
            if (a_entity == null || a_entity.ordemservico == Guid.Empty)
            {
                this.LimparDadosOS();
                this.OnChangedCurrent(GetCurrent());
                return;
            }

            var osController = new OrdemServicoController();
            var osEntity = new OrdemServicoEntity();
            osEntity.ordemservico = a_entity.ordemservico;

            var wmv = osController.RetriveByID(osEntity) ?? a_entity;
            this.PreencherDadosPorOS(wmv);
            this.OnChangedCurrent(GetCurrent());
        }

        /// <summary>
        /// Resets every OS-derived field, including the asset, and empties the asset lookup filter,
        /// which disables the asset editor.
        /// </summary>
        private void LimparDadosOS()
        {
            var entity = this.GetCurrent();
            entity.ordemservico_retirada = Guid.Empty;
            entity.os_numero = null;
            // The entity date becomes today while the date editor is shown empty on the next line.
            entity.os_data = DateTime.Today;
            entity.contrato = Guid.Empty;
            entity.contrato_codigo = null;
            entity.objetoservicobase = Guid.Empty;
            entity.ativo_numeroserie = null;
            this.te_contrato.UpdateUI(() => this.te_contrato.EditValue = string.Empty);
            this.de_ordemservico_retirada_data.UpdateUI(() => this.de_ordemservico_retirada_data.EditValue = null);
            this.RecarregarAtivosDaOS(Guid.Empty);
        }

        /// <summary>
        /// Copies the OS number, date and contract into the current entity and editors. It clears
        /// the asset because the previous one may not belong to the new OS, then reloads the asset
        /// choices.
        /// </summary>
        private void PreencherDadosPorOS(OrdemServicoEntity ordemServico)
        {
            var entity = this.GetCurrent();
            entity.ordemservico_retirada = ordemServico.ordemservico;
            entity.os_numero = ordemServico.numero;
            entity.os_data = ordemServico.data_criacao;
            entity.contrato = ordemServico.contrato ?? Guid.Empty;
            entity.contrato_codigo = ordemServico.contrato_codigo;
            entity.objetoservicobase = Guid.Empty;
            entity.ativo_numeroserie = null;

            this.te_contrato.UpdateUI(() => this.te_contrato.EditValue = entity.contrato_codigo ?? string.Empty);
            this.de_ordemservico_retirada_data.UpdateUI(() => this.de_ordemservico_retirada_data.EditValue = entity.os_data);

            this.RecarregarAtivosDaOS(ordemServico.ordemservico);
        }

        /// <summary>
        /// Limits the asset lookup to the distinct equipment of the given OS. limparSelecao is true
        /// when the user picks an OS, which clears the old asset, and false when loading a saved
        /// record, which keeps it.
        /// </summary>
        private void RecarregarAtivosDaOS(Guid ordemservicoId, bool limparSelecao = true)
        {
            if (this.AtivoLookup == null)
                return;

            // Conditions from a previous OS are removed first; otherwise the new IN condition
            // would be combined with the old one.
            this.AtivoLookup.ClearConstraints();
            this.AtivoLookup.ClearConditions();

            var equipamentoIds = new OrdemServicoObjetoServicoController()
                .RetriveAll(x => x.ordemservico_id == ordemservicoId)
                .Where(x => x.objetoservicobase_id.HasValue && x.objetoservicobase_id != Guid.Empty)
                .Select(x => x.objetoservicobase_id.Value)
                .Distinct()
                .ToList();

            // An empty OS or an OS without equipment leaves the asset editor disabled; the lookup
            // is still refreshed so old choices disappear.
            if (ordemservicoId == Guid.Empty || equipamentoIds.Count <= 0)
            {
                this.le_ativo.UpdateUI(() => {
                    if (limparSelecao)
                        this.le_ativo.EditValue = null;
                    this.le_ativo.Enabled = false;
                });
                this.AtivoLookup.Refresh();
                return;
            }

            var idsInPostgreSqlFormat = "('" + String.Join("','", equipamentoIds.Select(x => x.ToString())) + "')";
            this.AtivoLookup.PushCondition(new YodaExpConditionIn<BaseAtivoEntity>("objetoservicobase", idsInPostgreSqlFormat));

            this.le_ativo.UpdateUI(() => {
                if (limparSelecao)
                    this.le_ativo.EditValue = null;
                // Selectable only on new, unprocessed records; saved records show the asset
                // read-only.
                this.le_ativo.Enabled = this.GetCurrent().KeyIsNull() && !this.GetCurrent().processado;
            });

            this.AtivoLookup.Refresh();

            // Auto-selects when a new record's OS has exactly one distinct asset. Example: an OS
            // with two lines for the same asset yields one id, so that asset is filled in.
            if (limparSelecao && this.GetCurrent().KeyIsNull() && equipamentoIds.Count == 1)
            {
                var ativoUnicoId = equipamentoIds[0];
                var ativo = new YodaController<BaseAtivoEntity>().RetriveOne(x => x.objetoservicobase == ativoUnicoId);
                if (ativo != null)
                {
                    this.GetCurrent().objetoservicobase = ativo.objetoservicobase;
                    this.GetCurrent().ativo_numeroserie = ativo.numero_serie;
                    this.le_ativo.UpdateUI(() => this.le_ativo.EditValue = ativo.objetoservicobase);
                    // Passing false to SetCurrent is used here and in SincronizarAtivoVisual after
                    // the entity fields are already set by hand, so the lookup shows the asset
                    // without going through EventAtivoOnChanged.
                    this.AtivoLookup.SetCurrent(ativo, false);
                }
            }            
        }
                

        /// <summary>
        /// Puts the stored asset back into the editor and lookup after the filter reload. It
        /// returns without changes when there is no asset id or the asset cannot be found.
        /// </summary>
        private void SincronizarAtivoVisual(GestaoAvariaEntity entity, Guid ativoId)
        {
            if (entity == null || ativoId == Guid.Empty || this.AtivoLookup == null)
                return;

            var ativo = new YodaController<BaseAtivoEntity>().RetriveOne(x => x.objetoservicobase == ativoId);
            if (ativo is null)
            {
                return;
            }

            entity.objetoservicobase = ativo.objetoservicobase;
            entity.ativo_numeroserie = ativo.numero_serie;
            this.le_ativo.UpdateUI(() => this.le_ativo.EditValue = ativo.objetoservicobase);
            this.AtivoLookup.SetCurrent(ativo, false);
        }
        
        /// <summary>
        /// Copies the asset picked in the lookup into the entity; clearing the lookup empties both
        /// the id and the serial number.
        /// </summary>
        private void EventAtivoOnChanged(BaseAtivoEntity a_entity)
        {
            if (a_entity == null || a_entity.objetoservicobase == Guid.Empty)
            {
                this.GetCurrent().objetoservicobase = Guid.Empty;
                this.GetCurrent().ativo_numeroserie = null;
                return;
            }

            this.GetCurrent().objetoservicobase = a_entity.objetoservicobase;
            this.GetCurrent().ativo_numeroserie = a_entity.numero_serie;
        }

        /// <summary>
        /// Hooks the lookup change handlers through the framework's register and unregister
        /// callbacks, clearing existing handlers first so a repeat registration does not add
        /// duplicates.
        /// </summary>
        public override void RegisterAndUnregisterEvents()
        {
            base.RegisterAndUnregisterEvents();

            this.SetRegisterEvent(() =>
            {
                if (this.OrdemServicoLookup != null)
                {
                    this.OrdemServicoLookup.ClearEvents();
                    this.OrdemServicoLookup.RegisterEventOnChanged(this.EventOrdemServicoOnChanged);
                }

                if (this.AtivoLookup != null)
                {
                    this.AtivoLookup.ClearEvents();
                    this.AtivoLookup.RegisterEventOnChanged(this.EventAtivoOnChanged);
                }
            });

            this.SetUnregisterEvent(() =>
            {
                base.UnregisterEvents();
                this.OrdemServicoLookup?.ClearEvents();
                this.AtivoLookup?.ClearEvents();
            });

            // On closing, if a saved record with a charged fee (TaxaCobrada) has no stored items,
            // the user is asked to confirm. Answering no cancels the close.
            this.LayoutView.MainForm.FormClosing += (object sender, System.Windows.Forms.FormClosingEventArgs e) =>
            {
                if (this.GetCurrent().KeyIsNull())
                    return;

                var id_gestaoavaria = this.GetCurrent().gestao_avaria;
                // Closing proceeds without asking when the record is no longer found in the
                // database.
                GestaoAvariaEntity entityNovo = new GestaoAvariaController().RetriveAll(x => x.gestao_avaria == id_gestaoavaria).FirstOrDefault();
                if (entityNovo == null)
                    return;

                var itensquantidade = new GestaoAvariaItemController().RetriveAll(x => x.gestao_avaria == id_gestaoavaria).Count;
                if (GetCurrent().tratamento == TipoTratamentoCobranca.TaxaCobrada && itensquantidade <= 0)
                {
                    if (!GUI.QuestionMessage("Deseja sair sem incluir os itens?"))
                    {
                        e.Cancel = true;
                    }
                }
                
            };
        }

        /// <summary>
        /// The configuration flag picks the menu label for the invoice action: pre-invoice
        /// (pré-fatura) or invoice (fatura).
        /// </summary>
        private String CaptionBtnGerarFatura()
        {
            return  (new ConfiguracoesController().getConfigurationBool(Configuracoes.LocacoesConfig.UtilizaGeracaoPreFatura))? "Gerar Pré-fatura de Avaria": "Gerar Fatura de Avaria" ;
        }
    }
}
