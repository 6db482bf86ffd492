/*
 * Lets an operator receive an expedition item back at reception. The constructor loads the item's
 * separation rows into a grid that is bound directly to that list, so handlers that edit a row
 * only need a grid refresh to show it. On Receber, the click handler reloads the service order and
 * checks a configuration flag, the first row's equipment and the chosen user. It may then open a
 * damage-management form before sending the rows to the reception call. Removing equipment clears
 * the row locally and sends the change through ChamandoAPI. Label printing joins the volume
 * numbers of the rows that have equipment.
 */
namespace Dalnovio.Feature.OrdemExpedicao
{
    #region [ DEFAULT_USING ]

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.ComponentModel;
    using System.Transactions;

    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTab;
    using DevExpress.XtraGrid;
    using DevExpress.LookAndFeel;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Columns;


    using Dalnovio.Common.Database;

    using Dalnovio.Common.Utils;

    using Dalnovio.Framework.TableLayoutControl;
    using TableLayoutControl = Dalnovio.Framework.TableLayoutControl;
    using Dalnovio.Framework.Yoda;

    using Dalnovio.Feature.OrdemServico;
    using Dalnovio.API;
    using Dalnovio.Feature.Produto;
    using Dalnovio.Feature.Usuario;

    using Dalnovio.Feature.Viagem;

    using Dalnovio.Common.Resource;
    #endregion

    /// <summary>
    /// Most controllers are created in the constructor; ControllerOS, ControllerViagemOS and
    /// ControllerViagem stay null until TemViagem creates them.
    /// </summary>
    public class Recepcao : Form
    {
        private OrdemExpedicaoController ControllerOE { get; set; }
        OrdemServicoController ControllerOS;
        ViagemOrdemServicoController ControllerViagemOS;
        ViagemController ControllerViagem;
        private BaseAtivoController ControllerBaseAtivo { get; set; }
        private OrdemExpedicaoItemController ControllerOEItem { get; set; }
        /// <summary>
        /// Rows for the received item, filtered by its ra_item. The same list instance is the
        /// grid's data source, the payload for Receber and the source of label volume numbers.
        /// </summary>
        private List<FinalizarSeparacaoEntity> list_FinalizarSeparacao { get; set; }
        /// <summary>
        /// Id of the user resolved from the login lookup. It stays Guid.Empty until AtualizaUsuario
        /// matches a login, and the receive handler refuses to proceed while it is empty.
        /// </summary>
        private Guid usuario { get; set; }
        private List<UsuarioEntity> list_usuario { get; set; }

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private GridLookUpEdit le_usuario { get; set; }

        private SearchLookUpEdit le_ordemexpedicao { get; set; }

        private GridLookUpEdit le_ativo { get; set; }

        private SimpleButton btn_receber { get; set; }

        private SimpleButton btn_imprimir_etiqueta_expedicao { get; set; }

        private CheckEdit ck_imprimir_etiqueta_ao_escanear { get; set; }

        /// <summary>
        /// Item passed to the constructor; its ra and ra_item drive every expedition-order,
        /// service-order and row lookup.
        /// </summary>
        private OrdemExpedicaoItemEntity Current { get; set; }
        private GridControl grid_resumo { get; set; }
        private GridView view_resumo { get; set; }

        private GridColumn item { get; set; }
        private GridColumn equipamento { get; set; }
        private GridColumn volume { get; set; }
        private GridColumn remover { get; set; }

        private LabelControl lb_aprovacao { get; set; }

        private CheckEdit ck_inconsistente { get; set; }

        /// <summary>
        /// Loaded on each receive click by OSRetiradaNaoConcluida and again by TemViagem, then read
        /// by the damage-management branch.
        /// </summary>
        public OrdemServicoEntity OrdemServico { get; private set; }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds every control before GetLayout runs, because GetLayout places these instances
        /// into the layout rows.
        /// </summary>
        public Recepcao(OrdemExpedicaoItemEntity a_entity)
        {
            this.Current = a_entity;
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.StartPosition = FormStartPosition.CenterScreen;

            // Users ordered by login; AtualizaUsuario later searches this same list to turn the
            // selected login into a user id.
            list_usuario = new YodaRepository<UsuarioEntity>(false).RetriveAll(null, y => y.login.ToString(), false); //Ordenando por login

            le_usuario = TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("usuario"
                               , "login"
                               , "Usuário"
                               , list_usuario
                               , ""
                               , "");

            // Enter in the editor and closing its popup both go to the AtualizaUsuario overloads,
            // so typing a login and picking one from the list end in the same resolution step.
            this.le_usuario.KeyDown += AtualizaUsuario;
            this.le_usuario.CloseUp += AtualizaUsuario;

            ControllerOE = new OrdemExpedicaoController();


            // Expedition orders sharing the item's ra, ordered by number; they only feed the
            // read-only lookup below.
            List<OrdemExpedicaoEntity> list_ordemExpedicao = ControllerOE.RetriveAll(x => x.ra == a_entity.ra, y => y.numero.ToString(), false); //Ordenando por número
            le_ordemexpedicao = TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEditManually("expedicao"
                               , "numero"
                               , "Número"
                               , list_ordemExpedicao
                               , ""
                               , "");

            // The expedition order is shown for reference only; it is preset from the list and
            // cannot be changed here.
            this.le_ordemexpedicao.Enabled = false;

            ControllerBaseAtivo = new BaseAtivoController();

            // Each returned row carries the product, equipment, volume and status fields that the
            // grid, receive and print steps read.
            list_FinalizarSeparacao = new FinalizarSeparacaoController().RetriveAll(x => x.ra_item == a_entity.ra_item, null, false);

            this.btn_receber = TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select(), " Receber");

            this.btn_imprimir_etiqueta_expedicao = TableLayoutControl.LayoutControlComponentDesigner.Button().CreateSimpleButton(null, true);
            this.ck_imprimir_etiqueta_ao_escanear = TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");

            this.btn_imprimir_etiqueta_expedicao.Text = "Imprimir Etiqueta de Expedição";
            this.btn_imprimir_etiqueta_expedicao.Click += new EventHandler(this.EventImprimirOnClick);

            this.btn_receber.Click += new EventHandler(this.Event_Iniciar_Finalizar_OnClick);

            this.grid_resumo = TableLayoutControl.LayoutControlComponentDesigner.GridControl().Create("Picking", DockStyle.Fill);
            view_resumo = TableLayoutControl.LayoutControlComponentDesigner.GridView().Create(grid_resumo, "");

            item = TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Produto", "item");
            item.Visible = true;

            equipamento = TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Equipamento", "equipamento");
            equipamento.Visible = true;

            volume = TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Volume", "volume");
            volume.Visible = true;

            remover = TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, " ", "remover");
            remover.Visible = false;
            // A button cell with its text editor hidden; clicking it runs RemoverEquipamento on
            // the focused row.
            remover.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            remover.OptionsColumn.AllowEdit = true;
            remover.OptionsColumn.AllowFocus = true;
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            repositoryItemButtonEdit1.AutoHeight = false;
            repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

            repositoryItemButtonEdit1.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis;
            repositoryItemButtonEdit1.Buttons[0].Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().RemoveButton();


            repositoryItemButtonEdit1.ButtonClick += RemoverEquipamento;
            remover.ColumnEdit = repositoryItemButtonEdit1;

            // Binding the list itself rather than a copy means row changes made in the handlers
            // appear after grid_resumo.Refresh.
            grid_resumo.DataSource = list_FinalizarSeparacao;
            view_resumo.RefreshData();

            this.view_resumo.GridControl.UpdateUI(() =>
            {
                view_resumo.BestFitColumns();
            });

            // Takes the first order of the ra-filtered list, so at least one expedition order must
            // exist for the item; an empty list throws here.
            this.le_ordemexpedicao.EditValue = list_ordemExpedicao[0].numero;

            this.le_ordemexpedicao.UpdateUI(() =>
            {
                le_ordemexpedicao.Refresh();
            });

            this.lb_aprovacao = TableLayoutControl.LayoutControlComponentDesigner.LabelControl().Create(true);
            this.lb_aprovacao.Text = "Aprovação";
            this.ck_inconsistente = TableLayoutControl.LayoutControlComponentDesigner.CheckEdit().Create("");


            // Layout is built after all controls exist and before InitializeComponent sets the
            // form size; the built layout is then added as the form's content.
            this.GetLayout();
            this.InitializeComponent();
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        /// <summary>
        /// Only Enter is handled. The key event is wrapped as the Value of a CloseUpEventArgs so
        /// the close-up overload can tell a typed entry from a popup pick by the Value's type.
        /// </summary>
        private void AtualizaUsuario(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
                this.AtualizaUsuario(sender, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(e));
        }

        /// <summary>
        /// For a popup pick that is not cancelled, the picked value is copied into the editor. For
        /// a typed entry, whatever the editor already holds is used. An empty value from Enter with
        /// a null EditValue shows a not-found alert. Any other non-empty value is matched by login
        /// to set usuario.
        /// </summary>
        private void AtualizaUsuario(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            if (e.Value != null && e.Value.GetType() != typeof(KeyEventArgs))
            {
                if (e.CloseMode == PopupCloseMode.Cancel)
                    return;

                ((BaseEdit)sender).EditValue = e.Value;
            }

            if ((((BaseEdit)sender).EditValue == null || ((BaseEdit)sender).EditValue.ToString() == string.Empty))
            {
                if (e.Value != null && e.Value.GetType() == typeof(KeyEventArgs))
                {
                    if (((BaseEdit)sender).EditValue == null)
                    {
                        GUI.AlertMessage("Não foi possível localizar o item digitado!");
                    }
                }
            }
            else
            {
                // Matches the editor's text against UsuarioEntity.login in list_usuario and keeps
                // that user's id.
                var usuario = list_usuario.Where(x => x.login == ((BaseEdit)le_usuario).EditValue.ToString()).FirstOrDefault();

                this.usuario = usuario.usuario;
                
            }
        }

        /// <summary>
        /// Does nothing for rows without equipment. Otherwise it clears equipment and equipment id
        /// on the first list row with the same ra_item, then sends an item change with a null
        /// equipment and separarequipamento set. ChamandoAPI refreshes the grid when the call
        /// succeeds.
        /// </summary>
        private void RemoverEquipamento(object sender, EventArgs e)
        {
            // The focused row object is taken from the view, so sorting or filtering the grid
            // does not change which row is acted on.
            FinalizarSeparacaoEntity entity = (FinalizarSeparacaoEntity)view_resumo.GetFocusedRow();
            if (entity.equipamento != null)
            {

                FinalizarSeparacaoEntity painel = list_FinalizarSeparacao.Where(x => x.ra_item == entity.ra_item).FirstOrDefault();
                painel.equipamento = null;
                painel.equipamento_id = null;

                OrdemExpedicaoItemAlterarAPI API = new OrdemExpedicaoItemAlterarAPI();
                API.ra_item = entity.ra_item;
                API.ra = entity.ra;
                API.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                API.equipamento = null;
                API.separarequipamento = true;

                ChamandoAPI(API);

            }
        }

        private void AtualizaListaFinalizaAtivos(object sender, EventArgs e)
        {
            if (((DevExpress.XtraEditors.BaseEdit)le_ativo).EditValue != null && ((DevExpress.XtraEditors.BaseEdit)le_ativo).EditValue.ToString() != string.Empty)
            {
                if (((KeyEventArgs)e).KeyData == Keys.Return)
                {
                    var ativoSelecionado = ((List<BaseAtivoEntity>)this.le_ativo.Properties.DataSource).Where(x => x.codigo == ((DevExpress.XtraEditors.BaseEdit)le_ativo).EditValue.ToString()).FirstOrDefault();
                    var ra_item = list_FinalizarSeparacao.Where(x => x.produto_id == ativoSelecionado.produto && x.equipamento_id == null).FirstOrDefault();

                    if (ra_item != null && ativoSelecionado != null)
                    {
                        if (ra_item.ra_item_status != 2)
                        {
                            GUI.AlertMessage("Só é possível separar o equipamento dos Itens das Ordens de Expedição separadas");
                            return;
                        }

                        ra_item.equipamento_id = ativoSelecionado.objetoservicobase;
                        ra_item.equipamento = ativoSelecionado.codigo;

                        OrdemExpedicaoItemAlterarAPI API = new OrdemExpedicaoItemAlterarAPI();
                        API.ra_item = ra_item.ra_item;
                        API.ra = ra_item.ra;
                        API.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                        API.equipamento = ra_item.equipamento_id;
                        API.separarequipamento = true;

                        if (ChamandoAPI(API) && this.ck_imprimir_etiqueta_ao_escanear.Checked)
                        {
                            ImprimirEtiqueta(ra_item.volume_numero);
                        }
                        ((DevExpress.XtraEditors.BaseEdit)le_ativo).EditValue = null;

                    }
                }
            }
        }

        private void EventImprimirOnClick(object Sender, EventArgs e)
        {
            ImprimirEtiqueta();
        }

        /// <summary>
        /// Checks run in a fixed order and each failure returns with an alert. First comes the
        /// configuration flag together with the pickup status of the service order, then TemViagem,
        /// then the first row's equipment, then the user. The damage step runs only when the
        /// inconsistency box is checked, and last the reception call runs.
        /// </summary>
        private void Event_Iniciar_Finalizar_OnClick(object sender, EventArgs e)
        {
            Dalnovio.Feature.Configuracoes.ConfiguracoesController config = new Dalnovio.Feature.Configuracoes.ConfiguracoesController();
            bool impedirRecebimento = config.getConfigurationBool(Dalnovio.Feature.Configuracoes.LocacoesConfig.ImpedirRecebimentodeEquipamentoComOSNaoFinalizadaRecepcao);
            // OSRetiradaNaoConcluida runs first, so this.OrdemServico is loaded even when the
            // configuration flag is false. The damage branch below depends on that.
            if (OSRetiradaNaoConcluida() && impedirRecebimento)
            {
                GUI.AlertMessage("É necessário concluir a Ordem de Serviço para receber este equipamento.");
                return;
            }


            if (!TemViagem())
                return;

            // Only the first row's equipment is checked; for example, with rows [equipment "A",
            // none] reception proceeds.
            if (String.IsNullOrEmpty(list_FinalizarSeparacao[0].equipamento))
            {
                GUI.AlertMessage("Equipamento não informado!");
            }
            else if (Guid.Empty == this.usuario)
            {
                GUI.AlertMessage("Usuário não informado!");
            }
            else
            {
                // Gestão de avaria applies only when the service order's business is found by
                // negocio_id and its business area, matched on proposta_operacao, has
                // usa_gestaoavaria set. Otherwise reception continues without it.
                if (ck_inconsistente.Checked)
                {
                    Dalnovio.Feature.Negocio.NegocioEntity Negocio = new Dalnovio.Feature.Negocio.NegocioController().RetriveAll(x => x.documento == this.OrdemServico.negocio_id).FirstOrDefault();
                    if (Negocio != null)
                    {
                        Dalnovio.Feature.AreaNegocio.AreaNegocioEntity AreaNegocio = new Dalnovio.Feature.AreaNegocio.AreaNegocioController().RetriveAll(x => x.proposta_operacao == Negocio.id_operacao).FirstOrDefault();
                        if (AreaNegocio != null && AreaNegocio.usa_gestaoavaria)
                        {
                            Dalnovio.Feature.GestaoAvaria.GestaoAvariaViewEdit Form_GestaoAvaria = new Dalnovio.Feature.GestaoAvaria.GestaoAvariaViewEdit();
                            // Prefilled from the current service order and the first row's
                            // equipment; contrato.Value requires the service order to have a
                            // contract.
                            Dalnovio.Feature.GestaoAvaria.GestaoAvariaEntity Current = new Dalnovio.Feature.GestaoAvaria.GestaoAvariaEntity
                            {
                                created_at = DateTime.Now,
                                created_by = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo,
                                ativo_numeroserie = list_FinalizarSeparacao[0].equipamento,
                                objetoservicobase = (Guid)list_FinalizarSeparacao[0].equipamento_id,
                                os_numero = this.OrdemServico.numero,
                                os_data = this.OrdemServico.data_criacao,
                                ordemservico_retirada = this.OrdemServico.ordemservico,
                                contrato = this.OrdemServico.contrato.Value,
                                contrato_codigo = this.OrdemServico.contrato_codigo
                            };
                            // The form is shown modally and its current entity is read after it
                            // closes. Reception stops if no treatment was chosen, or if the
                            // treatment is TaxaLiberada and the observation is empty.
                            Form_GestaoAvaria.ConfigureLayoutViewEdit(YodaViewLayoutMode.Web, Current).ShowModal(false);
                            if (Form_GestaoAvaria.GetCurrent().tratamento == null)
                            {
                                GUI.AlertMessage("A gestão de avaria não foi salva.");
                                return;
                            }
                            else if (Form_GestaoAvaria.GetCurrent().tratamento == Dalnovio.Feature.Contrato.TipoTratamentoCobranca.TaxaLiberada && string.IsNullOrEmpty(Form_GestaoAvaria.GetCurrent().observacao))
                            {
                                GUI.AlertMessage("A gestão de avaria não foi salva.");
                                return;
                            }
                        }
                    }
                }
                APIResultSet resultado;
                // All rows are sent together with an empty second argument and the selected user.
                // The controller is disposed before the result is inspected.
                using (var finalizarSeparacaoController = new FinalizarSeparacaoController())
                {
                    resultado = finalizarSeparacaoController.Receber(this.list_FinalizarSeparacao, "", this.usuario);
                }

                if (resultado.HasError())
                {
                    GUI.AlertMessage(resultado.Mensagem);
                }
                else
                {
                    // The form closes only after a successful reception; on an error it stays open
                    // with the rows unchanged.
                    GUI.InfoMessage("Processamento realizado com sucesso");
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Uses the form's controller when set, otherwise a new one for the call; the new instance
        /// is not stored.
        /// </summary>
        private OrdemExpedicaoController OrdemExpedicaoCtrl() => ControllerOE ?? new OrdemExpedicaoController();
        private OrdemServicoController OrdemServicoCtrl() => ControllerOS ?? new OrdemServicoController(); 
        /// <summary>
        /// Two lookups: the expedition order by the item's ra, then the service order whose
        /// ordemservico equals that order's documento.
        /// </summary>
        private OrdemServicoEntity GetCurrentOS()
        {
            var OExpedicaoRN = OrdemExpedicaoCtrl();
            var OSRN = OrdemServicoCtrl();
            var OEntity = OExpedicaoRN.RetriveOne(x => x.ra == Current.ra); 
            return OSRN.RetriveOne(x => x.ordemservico == OEntity.documento); 
        }

        private OrdemExpedicaoEntity GetCurrentOrdemExpedicao()
        {
            var OExpedicaoRN = OrdemExpedicaoCtrl();
            var OSRN = OrdemServicoCtrl();
            return OExpedicaoRN.RetriveOne(x => x.ra == Current.ra); 
        }

        /// <summary>
        /// True only when the service order is a pickup (IsRetirada) that is not yet concluded; a
        /// concluded order returns false whatever its type. The loaded order is also stored in
        /// this.OrdemServico.
        /// </summary>
        private bool OSRetiradaNaoConcluida()
        {
            this.OrdemServico = this.GetCurrentOS();
            if (this.OrdemServico.IsConcluida()) return false;
            return this.OrdemServico.IsRetirada();
        }

        /// <summary>
        /// Creates any missing controllers and keeps them on the form, then reloads
        /// this.OrdemServico through the expedition order's documento. Both branches return true,
        /// so the receive handler continues as long as these lookups succeed.
        /// </summary>
        private bool TemViagem()
        {
            if (ControllerOE == null)
            {
                ControllerOE = new OrdemExpedicaoController();
            }

            if (ControllerOS == null)
            {
                ControllerOS = new OrdemServicoController();
            }
            if (ControllerViagemOS == null)
            {
                ControllerViagemOS = new ViagemOrdemServicoController();
            }

            if (ControllerViagem == null)
            {
                ControllerViagem = new ViagemController();
            }


            OrdemExpedicaoEntity Ordem_Entity = ControllerOE.RetriveOne(x => x.ra == Current.ra);
           

            this.OrdemServico = ControllerOS.RetriveOne(x => x.ordemservico == Ordem_Entity.documento);
             

            if (this.OrdemServico.OrdemServicoCategoria.isEntrega())
            {
                return true;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Runs the item change through APIController and disposes it right after. An error shows
        /// the returned message and yields false. Success refreshes the grid so the caller's row
        /// edits become visible, and the columns are fitted again.
        /// </summary>
        private bool ChamandoAPI(OrdemExpedicaoItemAlterarAPI pOrdemExpedicaoItemAlterarAPI)
        {
            APIResultSet resultado = new APIResultSet();
            using (APIController controller = new APIController())
            {
                resultado = controller.ExecuteAPI(pOrdemExpedicaoItemAlterarAPI);
            }

            if (resultado.HasError())
            {
                GUI.AlertMessage(resultado.Mensagem);
                return false;
            }
            else
            {                
                this.grid_resumo.Refresh();
                view_resumo.BestFitColumns();
                return true;
            }
        }

        /// <summary>
        /// Six rows with one control each across all 12 columns, in this order: user, print button,
        /// grid, approval label, inconsistency check and Receber button.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(6);
            this.LayoutViewEdit
                .GetRow().NewItem(le_usuario, 1, 12, 1, true).SetItemText("Usuário", true, false)

                .BackToRow()
                .BackToLayoutControl()
                .GetRow().NewItem(btn_imprimir_etiqueta_expedicao, 1, 12, 1, true)
            
                .BackToRow()
                .BackToLayoutControl()

                .GetRow().NewItem(grid_resumo, 1, 12, 1, true)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow().NewItem(lb_aprovacao, 1, 12, 1, true)
                .BackToRow()
                .BackToLayoutControl()

                .GetRow().NewItem(ck_inconsistente, 1, 12, 1, true).SetItemText("Encontrada alguma inconsistência?", true, false)

                .BackToRow()

                .BackToLayoutControl()
                .GetRow().NewItem(btn_receber, 1, 12, 1, true)

                .BackToRow()
                .BackToLayoutControl()

                .Build();

            return this.LayoutViewEdit;
        }
        /// <summary>
        /// With no volume given, the volume numbers of every row that has equipment are joined with
        /// commas. For example, volumes "3" and "5" give "3,5", and a single volume "3" gives "3"
        /// with no comma. A given volume is printed on its own. With no equipment rows it only
        /// alerts.
        /// </summary>
        private void ImprimirEtiqueta(string a_volume = "")
        {
            var lista = list_FinalizarSeparacao.Where(x => x.equipamento != null);
            if (lista == null || lista.Count() == 0)
            {
                GUI.AlertMessage("Não existem item com equipamento.");
                return;
            }

            string numeros = string.Empty;
            if(a_volume == String.Empty)
            {
                //Evita que seja adicionado uma virgula, caso tenha somente um equipamento na lista
                var lastElement = lista.Last();
                foreach (var index in lista)
                {
                    numeros += index.volume_numero;
                    // A comma follows every element except the one equal to the last row, so the
                    // joined text never ends with a comma.
                    if (!index.Equals(lastElement))
                        numeros += ",";
                }
            }
            else
            {
                numeros = a_volume;
            }

            FinalizarSeparacaoController finalizarSeparacaoController = new FinalizarSeparacaoController();
            finalizarSeparacaoController.ImprimirEtiqueta(numeros);
        }

        /// <summary>
        /// Releases the designer container when disposing managed resources, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixes the client area at 476 by 599 and scales it with the font, so the layout added
        /// afterwards fills this size.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 599);
            this.Name = "Recepcao";
            this.ShowIcon = false;
            this.Text = "Recepção";
            this.ResumeLayout(false);
        }

    }

    /// <summary>
    /// Lookup over expedition orders that hands the context, the search editor, the text editor and
    /// the single field name "codigo" to the base YodaViewLookup.
    /// </summary>
    public class OrdemExpedicaoViewLookup : YodaViewLookup<OrdemExpedicaoEntity>
    {
        public OrdemExpedicaoViewLookup(IYodaViewEdit a_context
                                , SearchLookUpEdit a_lookup
                                , TextEdit a_textEdit)
            : base(a_context
                    , a_lookup
                    , a_textEdit, new string[] { "codigo" })
        {
        }
    }
}
