/*
 * Edit screen for a movement of equipment between an origin and a destination establishment and
 * stock location, built on the Yoda view framework with DevExpress editors. CreateComponents
 * builds the editors and buttons. ConfigureLookups wraps those editors in lookups, which
 * RegisterDefaultEvents and Bind then use, so that order of calls matters. Equipment is added by
 * typing or scanning a serial number into le_equipamento; each accepted asset is posted as a new
 * movement item and the items tab is refreshed. OnChangedCurrent recomputes which controls are
 * enabled and reloads the equipment list whenever the current movement changes, including after
 * Processar, Cancelar and insert.
 */
#region

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Concrete edit view for MovimentoEntity; the base class calls the overrides below to build,
    /// bind, lay out and save the screen.
    /// </summary>
    public class MovimentoViewEdit : YodaViewEdit<MovimentoEntity>
    {
        /// <summary>
        /// Serves GetController, Processar, Cancelar, reloading after processing, and the insert,
        /// update and delete request actions.
        /// </summary>
        private MovimentoController Controller { get; set; }
        /// <summary>
        /// Passed to ShowHideControl for the cancel button, and decides which of the two button
        /// columns processar and cancelar take in getLayoutBtn.
        /// </summary>
        private Boolean NaoPermiteCancelar { get; set; }
        /// <summary>
        /// Each read builds a new ConfiguracoesController; nothing is cached between reads.
        /// </summary>
        private ConfiguracoesController ConfigController {get => new ConfiguracoesController();}
        private LocalDeEstoqueViewLookup LocalDeEstoqueOrigemLookup { get; set; }
        private LocalDeEstoqueViewLookup LocalDeEstoqueDestinoLookup { get; set; }
        private EstabelecimentoSimpleViewLookup EstabelecimentoOrigemLookup { get; set; }
        private EstabelecimentoSimpleViewLookup EstabelecimentoDestinoLookup { get; set; }
       
        //Campos
        public TextEdit te_localdeestoqueorigem {get; set; }
        public SearchLookUpEdit le_localdeestoqueorigem {get; set; }
        public TextEdit te_localdeestoquedestino {get; set; }
        public SearchLookUpEdit le_localdeestoquedestino {get; set; }
        public TextEdit te_estabelecimentoorigem {get; set; }
        public SearchLookUpEdit le_estabelecimentoorigem {get; set; }
        public TextEdit te_estabelecimentodestino {get; set; }
        public SearchLookUpEdit le_estabelecimentodestino {get; set; }
        public TextEdit te_codigo {get; set; }
        public DateEdit de_datahoracriacao {get; set; }
        private SimpleButton btn_processar { get; set; }
        private SimpleButton btn_cancelar { get; set; }
        private GridLookUpEdit le_equipamento { get; set; }
        private XtraTabControl tc_itens { get; set; }
        private XtraTabPage tp_itens { get; set; }
        private MovimentoItemViewBrowserEditDetail MovimentoItemViewBrowserEditDetail { get; set; }
        /// <summary>
        /// Statuses an asset must have to be offered in le_equipamento and to let Processar run.
        /// </summary>
        private IEnumerable<SituacaoAtivo> SituacoesDeAtivoPermitidas { get; set; }
		/// <summary>
		/// When true, whether the two establishment lookups are searchable comes from a
		/// configuration flag instead of always being searchable.
		/// </summary>
		private Boolean OrigemExpedicao { get; set; }


        /// <summary>
        /// A null SituacoesParaMovimentar falls back to Disponivel and Manutencao, so passing no
        /// list allows only those two statuses.
        /// </summary>
        public MovimentoViewEdit(bool naoCancela = false, IEnumerable<SituacaoAtivo> SituacoesParaMovimentar = null, Boolean OrigemPainelExpedicao = false) : base("No caption defined.")
        {
            NaoPermiteCancelar = naoCancela;
            Controller = new MovimentoController();
            MovimentoItemViewBrowserEditDetail = new MovimentoItemViewBrowserEditDetail();
            SituacoesDeAtivoPermitidas = SituacoesParaMovimentar ?? new SituacaoAtivo[] { SituacaoAtivo.Disponivel, SituacaoAtivo.Manutencao };
			OrigemExpedicao = OrigemPainelExpedicao;
        }

        public override YodaController<MovimentoEntity> GetController()
        {
            return this.Controller;
        }

        /// <summary>
        /// Refuses to process while any asset of the movement has a status outside
        /// SituacoesDeAtivoPermitidas; otherwise processes on the server and refreshes the screen.
        /// </summary>
        private void EventProcessarOnClick(object Sender, EventArgs e)
        {
            var ativosNaoPermitidos = Controller.GetAtivos(this.GetCurrent())
                                                .Where(ativo => !SituacoesDeAtivoPermitidas.Contains(ativo.situacao));

            // The Where is lazy, so Count here and the Select below each filter the asset list
            // again.
            if (ativosNaoPermitidos.Count() > 0)
            {
                // With two blocked assets the message lists both, e.g. "número de série [A] com
                // situação [X]; número de série [B] com situação [Y]", using each status's enum
                // description.
                var msgSeriesNP = string.Join("; ", ativosNaoPermitidos.Select(ativo => $"número de série [{ativo.numero_serie}] com situação [{Dalnovio.Common.Utils.Enumerations.GetEnumDescription(ativo.situacao)}]"));
                GUI.AlertMessage($"Há equipamentos que não podem ser movimentados: {msgSeriesNP}.");
            }
            else
            {
                var apiResult = this.Controller.Processar(this.GetCurrent());
                if (apiResult.HasError())
                {
                    GUI.AlertMessage(apiResult.Mensagem);
                }
                else
                {
                    GUI.InfoMessage("Processado com sucesso!");
                    // Reloads the movement after processing, so the new status from the server
                    // reaches OnChangedCurrent and the buttons get disabled.
                    var current = this.Controller.RetriveByID(this.GetCurrent());
                    OnChangedCurrent(current);
                    //Fecha se estiver usando EditForm
                    if (!LayoutView.sb_remove.Visible)
                        LayoutView.MainForm.Close();
                    else {
                        // When the form stays open, the reloaded movement is sent to watchers
                        // under these two channel numbers.
                        Watcher.NotifyChange(21, current);
                        Watcher.NotifyChange(4, current);
                    }

                }
            }
        }

        /// <summary>
        /// Unlike Processar, a successful cancel does not reload from the server; it sets the
        /// status locally and reruns OnChangedCurrent, which then disables both buttons because the
        /// movement is no longer Aberto.
        /// </summary>
        private void EventCancelarOnClick(object Sender, EventArgs e)
        {
            var apiResult = this.Controller.Cancelar(this.GetCurrent());
            if (apiResult.HasError())
            {
                GUI.ErrorMessage(apiResult.Mensagem);
            }
            else
            {
                GUI.InfoMessage("Cancelado com sucesso!");
                this.GetCurrent().situacao = SituacaoMovimento.Cancelado;
                OnChangedCurrent(this.GetCurrent());
            }
        }

        public override void CreateComponents()
        {
            base.CreateComponents();

            // The establishment lookups are searchable by default; only a view opened with
            // OrigemExpedicao reads the configuration, and the flag being true makes them
            // non-searchable.
            var pesquisavel = true;
			if(this.OrigemExpedicao){
				pesquisavel			  = !ConfigController.getConfigurationBool(LocacoesConfig.BloquearAlteracaoEstabelecimentosTriagem);
			}
            // Each text editor here is paired with the lookup created after it; both are handed
            // together to a lookup object in ConfigureLookups.
            this.te_localdeestoqueorigem = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_localdeestoqueorigem = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            this.te_localdeestoquedestino = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_localdeestoquedestino = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);

            this.te_estabelecimentoorigem = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_estabelecimentoorigem = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(pesquisavel);

            this.te_estabelecimentodestino = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_estabelecimentodestino = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(pesquisavel);

            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(false);
            // A new movement has no code yet, so the empty field shows "<Automático>".
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(this.te_codigo, "<Automático>");

            this.de_datahoracriacao = LayoutControlComponentDesigner.DateTimeEdit().Create(true);
            // The creation date is shown but can't be edited.
            this.de_datahoracriacao.Enabled = false;


            this.tc_itens = LayoutControlComponentDesigner.TabControl().Create();
            this.tp_itens = LayoutControlComponentDesigner.TabControl().CreateTab(tc_itens, "Itens");

            // Both action buttons start disabled; OnChangedCurrent enables them only for a saved
            // movement whose status is Aberto.
            this.btn_cancelar = LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            btn_cancelar.Text = "Cancelar";
            btn_cancelar.Click += EventCancelarOnClick;
            btn_cancelar.Enabled = false;

            this.btn_processar = LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            btn_processar.Enabled = false;
            btn_processar.Text = "Processar";
            btn_processar.Click += EventProcessarOnClick;

            // Grid lookup over assets that displays numero_serie, so the user types or scans a
            // serial number.
            this.le_equipamento = LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("equipamento", "numero_serie", "Equipamento", null, "", "");
            // KeyDown and CloseUp both route into AtualizaAtivo: Enter in the text box and closing
            // the popup are separate paths to selecting an asset.
            le_equipamento.KeyDown += AtualizaAtivo;
            le_equipamento.CloseUp += AtualizaAtivo;
            le_equipamento.Popup += ValidarMovimentoSalvoAntesDeAbrir;

        }

        /// <summary>
        /// Items need the movement's key, so opening the equipment popup on an unsaved movement
        /// shows a warning; the popup is not blocked.
        /// </summary>
        private void ValidarMovimentoSalvoAntesDeAbrir(object sender, EventArgs e)
        {
            var movimentoInserido = this.GetCurrent();
            if(movimentoInserido.KeyIsNull() || movimentoInserido.movimento == Guid.Empty)
            {
                GUI.AlertMessage("É necessário salvar o movimento antes de adicionar equipamentos!");
            }
        }

        /// <summary>
        /// Restricts the origin stock location lookup to locations of the chosen establishment and
        /// enables it. An entity without a key leaves the lookup unchanged.
        /// </summary>
        private void EventEstabelecimentoOnChanged(EstabelecimentoSimpleEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                this.LocalDeEstoqueOrigemLookup.ClearConstraints();
                this.LocalDeEstoqueOrigemLookup.PushConstraint("estabelecimento", () => a_entity.estabelecimento, true);
                this.LocalDeEstoqueOrigemLookup.Refresh();
                this.le_localdeestoqueorigem.Enabled = true;
            }
        }

        /// <summary>
        /// Same as the origin handler, but the destination location stays enabled only while the
        /// movement is Aberto.
        /// </summary>
        private void EventEstabelecimentoDestinoOnChanged(EstabelecimentoSimpleEntity a_entity)
        {
            if (!a_entity.KeyIsNull())
            {
                this.LocalDeEstoqueDestinoLookup.ClearConstraints();
                this.LocalDeEstoqueDestinoLookup.PushConstraint("estabelecimento", () => a_entity.estabelecimento, true);
                this.LocalDeEstoqueDestinoLookup.Refresh();
                this.le_localdeestoquedestino.Enabled = this.GetCurrent().situacao == SituacaoMovimento.Aberto;
            }
        }

        /// <summary>
        /// Ties the two establishment lookups to their handlers so a new establishment re-filters
        /// the matching stock location lookup.
        /// </summary>
        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();

            this.EstabelecimentoOrigemLookup.RegisterEventOnChanged(EventEstabelecimentoOnChanged);
            this.EstabelecimentoDestinoLookup.RegisterEventOnChanged(EventEstabelecimentoDestinoOnChanged);
        }

        /*
         A pesquisa de ativo na lookup para ser bipado é feita pelo número de série, entretanto, o ativo salvo utilizado na Key do campo equipamento.
         Os events do CloseUp e do Keydown são chamados em momentos diferentes, motivo pelo qual à necessidade dos dois events. 
         */
        private void AtualizaAtivo(object sender, CloseUpEventArgs e)
        {
            /*
             POde ocorrer o evento de KeyDown que faz a chamada do CloseUp sem valor, isso ocorre durante a digitação de determinados caracteres na combobox.
             Com isso, o result não é limpo e pode chamar o SelecionandoAtivo(e) sem valor no Result, causando erro.
             */
            if (e.Value != null && e.Value.GetType() != typeof(KeyEventArgs))
            {
                // A cancelled popup keeps whatever value the editor already had and stops here.
                if (e.CloseMode == PopupCloseMode.Cancel)
                {
                    return;
                }
                ((BaseEdit)sender).EditValue = e.Value;
            }

            // On the Enter path e.Value holds the KeyEventArgs, so only the editor's own value
            // counts; if it is empty the typed text matched no asset and the user is told so.
            if (((BaseEdit)sender).EditValue == null
                || ((BaseEdit)sender).EditValue.ToString() == string.Empty)
            {
                if (e.Value != null && e.Value.GetType() == typeof(KeyEventArgs))
                {
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
                }
            }
            else
            {

                // A rejected asset also clears the editor, so the next scan starts from an empty
                // field either way.
                if (SelecionandoAtivo(e))
                {
                    this.LimparCombosDeBipagem(e);
                    // The items grid is refreshed through the tab page's UpdateUI wrapper after a
                    // successful insert.
                    tp_itens.UpdateUI(() => {
                        MovimentoItemViewBrowserEditDetail.Refresh();
                    });
                }
                else
                {
                    this.LimparCombosDeBipagem(e);
                }

            }
        }

        /// <summary>
        /// Clears both the editor and the value carried by the close-up event, so the cleared
        /// selection is not restored from the event's value.
        /// </summary>
        private void LimparCombosDeBipagem(CloseUpEventArgs e)
        {
            this.le_equipamento.EditValue = null;
            e.Value = null;
        }

        /// <summary>
        /// Only Enter triggers a lookup; the KeyEventArgs is wrapped as the close-up value so the
        /// other overload can tell this path apart from a real popup close.
        /// </summary>
        private void AtualizaAtivo(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                AtualizaAtivo(sender, new CloseUpEventArgs(e));
            }
        }


        /// <summary>
        /// Checks in order: asset found, not already in this movement, not rented, located at the
        /// movement's origin stock location; only then posts a new item. Each failure shows its own
        /// alert and returns false.
        /// </summary>
        private bool SelecionandoAtivo(CloseUpEventArgs e)
        {
            var processado = false;

            // A false result returns with no alert here; any message for it is left to
            // TryResolverAtivoPorSerie.
            if (!this.le_equipamento.TryResolverAtivoPorSerie("no cadastro de ativos", out var ativo))
            {
                return false;
            }

            if (ativo == null)
            {
                GUI.AlertMessage("Nenhum equipamento localizado!");
                return false;
            }
            var Movimento = this.GetCurrent();
            bool jaInserido = false;
            // Duplicate check: any stored item with this movement and this asset's
            // objetoservicobase counts as already inserted.
            using (MovimentoItemController itemController = new MovimentoItemController()){
                jaInserido = itemController.RetriveAll(x => x.movimento == Movimento.movimento && x.objetoservicobase == ativo.objetoservicobase).Count > 0;
            }

            if (jaInserido)
            {
                GUI.AlertMessage("Este equipamento já está inserido neste Movimento");
                return false;
            }

            // Rented assets are rejected even when SituacoesDeAtivoPermitidas was given Locado.
            if (ativo.situacao == SituacaoAtivo.Locado)
            {
                GUI.AlertMessage("Não é permitido movimentar equipamento locado");
                return false;
            }

            // The asset's stock location must equal the movement's origin location; one with a
            // different or null location is rejected.
            if (ativo.localdeestoque != this.GetCurrent().localdeestoque_origem)
            {
                GUI.AlertMessage("Este equipamento não está no local de estoque");
                return false;
            }

            // The item id is generated here as a new Guid and all ids are sent as strings.
            var apiPost = new MovimentoItemNovoAPI
            {
                movimentoitem = Guid.NewGuid().ToString(),
                movimento = Movimento.movimento.ToString(),
                produto = ativo.produto.ToString(),
                objetoservicobase = ativo.objetoservicobase.ToString()
            };

            APIResultSet serverResult;

            using (var controller = new APIController())
            {
                serverResult = controller.ExecuteAPI(apiPost);
            }

            // A server error is shown and leaves processado false, so the caller clears the field
            // without refreshing the grid.
            if (serverResult.HasError())
            {
                GUI.AlertMessage(serverResult.Mensagem);
            }
            else
            {
                processado = true;
            }

            return processado;
        }

        /// <summary>
        /// Attaches the items browser to the "Itens" tab as a detail of this movement.
        /// </summary>
        public override void RegisterDetails(MovimentoEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            this.RegisterDetail(tp_itens, MovimentoItemViewBrowserEditDetail);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

            // The lambda reads GetCurrent on each evaluation, so the items grid follows whichever
            // movement is current and shows only its items.
            this.MovimentoItemViewBrowserEditDetail.PushConstraint("movimento", () => this.GetCurrent().movimento, true);

        }

        /// <summary>
        /// Both buttons share one row; NaoPermiteCancelar swaps their positions: true puts
        /// processar at 10 and cancelar at 7, false the reverse.
        /// </summary>
        private void getLayoutBtn(){
            if (NaoPermiteCancelar)
            {
                LayoutViewEdit.GetRow()
                        .NewItem(btn_processar, 10, 3, 1, true)
                        .BackToRow()
                        .NewItem(btn_cancelar, 7, 3, 1, true)
                    .BackToRow()
                    .BackToLayoutControl();
            }
            else
            {
                LayoutViewEdit.GetRow()
                        .NewItem(btn_processar, 7, 3, 1, true)
                        .BackToRow()
                        .NewItem(btn_cancelar, 10, 3, 1, true)
                    .BackToRow()
                    .BackToLayoutControl();
            }
        }
        /// <summary>
        /// Adds eight rows and fills them top to bottom: buttons, code and date, origin
        /// establishment, origin location, destination establishment, destination location,
        /// equipment, then the items tab.
        /// </summary>
        public override TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(8);
            getLayoutBtn();
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.te_codigo, 1, 4, 1, true)
						.SetItemText("Código", true, false)
                    .BackToRow()
                    .NewItem(this.de_datahoracriacao, 5, 8, 1, true)
						.SetItemText("Data Hora Criação", true, false)
                .BackToRow()
                .BackToLayoutControl();
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.le_estabelecimentoorigem, 1, 4, 1, true)
						.SetItemText("Estabelecimento - Origem", true, false)
                    .BackToRow()
                    .NewItem(this.te_estabelecimentoorigem, 5, 8, 1, true)
                .BackToRow()
                .BackToLayoutControl();
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.le_localdeestoqueorigem, 1, 4, 1, true)
						.SetItemText("Origem", true, false)
                    .BackToRow()
                    .NewItem(this.te_localdeestoqueorigem, 5, 8, 1, true)
                .BackToRow()
                .BackToLayoutControl();
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.le_estabelecimentodestino, 1, 4, 1, true)
						.SetItemText("Estabelecimento - Destino", true, false)
                    .BackToRow()
                    .NewItem(this.te_estabelecimentodestino, 5, 8, 1, true)
                .BackToRow()
                .BackToLayoutControl();
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.le_localdeestoquedestino, 1, 4, 1, true)
						.SetItemText("Destino", true, false)
                    .BackToRow()
                    .NewItem(this.te_localdeestoquedestino, 5, 8, 1, true)
                .BackToRow()
                .BackToLayoutControl();
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.le_equipamento, 1, 4, 1, true)
						.SetItemText("Equipamento", true, false)
                    .BackToRow()
                .BackToLayoutControl();
            this.LayoutViewEdit.GetRow()
                    .NewItem(this.tc_itens, 1, 12, 1, true)
                .BackToRow()
                .BackToLayoutControl()
                .Build();

            return this.LayoutViewEdit;
        }

        /// <summary>
        /// Re-applies the stock location filters from the entity's establishments, then updates
        /// button and editor state on the UI thread.
        /// </summary>
        public override void OnChangedCurrent(MovimentoEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);

            if (a_entity.EstabelecimentoOrigem != null) this.EventEstabelecimentoOnChanged(a_entity.EstabelecimentoOrigem);

            if (a_entity.EstabelecimentoDestino != null) this.EventEstabelecimentoDestinoOnChanged(a_entity.EstabelecimentoDestino);

            // btn_processar is null until CreateComponents has run; before that only the base work
            // and the establishment handlers above take place.
            if (this.btn_processar != null)
            {
                this.btn_processar.Invoke(new MethodInvoker(delegate
                {
                    this.btn_processar.Enabled = !a_entity.KeyIsNull() && a_entity.situacao == SituacaoMovimento.Aberto;
                    // These assignments run after the establishment handlers above, so an empty
                    // location editor ends up disabled here even if a handler enabled it.
                    this.le_localdeestoqueorigem.Enabled = !string.IsNullOrEmpty(this.le_localdeestoqueorigem.Text);
                    this.le_localdeestoquedestino.Enabled = !string.IsNullOrEmpty(this.le_localdeestoquedestino.Text);

                }));
                // The cancel button's visibility follows NaoPermiteCancelar on every change of the
                // current movement.
                base.LayoutViewEdit.ShowHideControl(btn_cancelar,NaoPermiteCancelar);                
                btn_cancelar.Invoke(new MethodInvoker(delegate
                {
                    btn_cancelar.Enabled = !a_entity.KeyIsNull() && a_entity.situacao == SituacaoMovimento.Aberto;
                }));

                le_equipamento.UpdateUI(() =>
                {
                    // Offers only assets with an allowed status at the movement's origin stock
                    // location; with no origin set, only assets whose location equals that empty
                    // value match.
                    this.le_equipamento.Properties.DataSource = new YodaRepository<BaseAtivoEntity>(false).RetriveAll(ativo => SituacoesDeAtivoPermitidas.Contains(ativo.situacao)
                                                                                                                            && ativo.localdeestoque == a_entity.localdeestoque_origem);
                });
            }
        }

        /// <summary>
        /// Binds the code and date editors directly and the four lookups to the entity's navigation
        /// properties; the lookups must already exist from ConfigureLookups.
        /// </summary>
        public override void Bind(MovimentoEntity a_entity)
        {
            base.Bind(a_entity);

            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.de_datahoracriacao, "datahora_criacao");
            this.BindTo(this.LocalDeEstoqueOrigemLookup, "LocalDeEstoqueOrigem");
            this.BindTo(this.LocalDeEstoqueDestinoLookup, "LocalDeEstoqueDestino");
            this.BindTo(this.EstabelecimentoOrigemLookup, "EstabelecimentoOrigem");
            this.BindTo(this.EstabelecimentoDestinoLookup, "EstabelecimentoDestino");
        }

        public override void RegisterRequestsActions()
        {
            // Insert, update and delete go straight to the controller with the entity cast from
            // the sender.
            base.RegisterRequestEvent((a_sender) => this.Controller.Insert(a_sender as MovimentoEntity), YodaViewAutoSaveRule.Insert);
            // After an insert the movement has its key, so OnChangedCurrent is rerun to enable the
            // buttons; the fixed "OK" result lets the save continue.
            base.RegisterRequestEvent((a_sender) =>
            {
                this.OnChangedCurrent(this.GetCurrent());
                return new APIResultSet() { Codigo = "OK" };
            }, YodaViewAutoSaveRule.AfterInsert);
            base.RegisterRequestEvent((a_sender) => this.Controller.Update(a_sender as MovimentoEntity), YodaViewAutoSaveRule.Update);
            base.RegisterRequestEvent((a_sender) => this.Controller.Delete(a_sender as MovimentoEntity), YodaViewAutoSaveRule.Delete);
        }

		/// <summary>
		/// For every save except delete, all four origin and destination fields are required; each
		/// predicate returns true when its field is null or Guid.Empty, flagging that editor with
		/// the message.
		/// </summary>
		public override YodaValidator<MovimentoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
		{
			YodaValidator<MovimentoEntity> validator = base.GetValidator(a_autoSaveAction);

			if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
			{
				validator.Push(this.le_estabelecimentoorigem, x => x.estabelecimento_origem == null || x.estabelecimento_origem == Guid.Empty, "O estabelecimento de origem é obrigatório");
				validator.Push(this.le_estabelecimentodestino, x => x.estabelecimento_destino == null || x.estabelecimento_destino == Guid.Empty, "O estabelecimento de destino é obrigatório");
				validator.Push(this.le_localdeestoqueorigem, x => x.localdeestoque_origem == null || x.localdeestoque_origem == Guid.Empty, "O Local de estoque origem é obrigatório");
				validator.Push(this.le_localdeestoquedestino, x => x.localdeestoque_destino == null || x.localdeestoque_destino == Guid.Empty, "O Local de estoque destino é obrigatório");
			}

			return validator;
		}

		/// <summary>
		/// Each lookup pairs a search editor with its text editor from CreateComponents;
		/// RegisterDefaultEvents, Bind and the establishment handlers use these lookups.
		/// </summary>
		public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.LocalDeEstoqueOrigemLookup = new LocalDeEstoqueViewLookup(this, this.le_localdeestoqueorigem, te_localdeestoqueorigem);
            this.LocalDeEstoqueDestinoLookup = new LocalDeEstoqueViewLookup(this, this.le_localdeestoquedestino, te_localdeestoquedestino);
            this.EstabelecimentoOrigemLookup = new EstabelecimentoSimpleViewLookup(this, le_estabelecimentoorigem, te_estabelecimentoorigem);
            this.EstabelecimentoDestinoLookup = new EstabelecimentoSimpleViewLookup(this, le_estabelecimentodestino, te_estabelecimentodestino);
        }

        /// <summary>
        /// Fixed caption returned in place of the placeholder passed to the base constructor.
        /// </summary>
        public override string GetCaption()
        {
            return "Movimento";
        }
    }
}
