/*
 * Lets an operator board a trip's assets: they pick a user, then scan either an equipment serial
 * or a volume label, and each match fills a free row of the trip's boarding list through an API
 * call. The constructor loads the active users, the trip's volumes and the trip's assets for the
 * lookups, plus the trip's ViagemAtivoRomaneio rows, which back the summary grid and are edited in
 * place after each successful call. Pressing Enter in a lookup and closing its popup both reach
 * the same CloseUp handlers, which tell typed input from a popup pick by the type of e.Value.
 * Scans are refused until the user Guid is set, either through the user lookup or by preselecting
 * the logged-in user when a configuration flag is on. The radio group decides which scan lookup is
 * offered in the layout cell that both share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraGrid.Columns;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.OrdemExpedicao;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using Dalnovio.Common.Utils;
using Npgsql;
using Dalnovio.API;
using Newtonsoftjson = Newtonsoft.Json.JsonConvert;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Database;

namespace Dalnovio.Feature.Viagem
{
    public class Romaneio : System.Windows.Forms.Form
    {
        private ViagemController ViagemController { get; set; }
        private ViagemAtivoBaseController ViagemAtivoBaseController { get; set; }
        /// <summary>
        /// Id of the user doing the boarding. It is Guid.Empty until AtualizaUsuario or
        /// SelecionarUsuarioNoEmbarque sets it, AtualizaViagemAtivo rejects every scan while it is
        /// empty, and it is sent as the usuario of each API call.
        /// </summary>
        private Guid usuario { get; set; }
        /// <summary>
        /// Boarding rows of this trip, loaded once in the constructor and used as the grid's data
        /// source. After a successful API call a row gets its equipamento and serie filled in
        /// place, and later scans treat it as taken because equipamento is no longer null.
        /// </summary>
        private List<Feature.Viagem.ViagemAtivoRomaneio> list_ViagemAtivoRomaneio { get; set; }
        /// <summary>
        /// Active users, loaded once. They feed the user lookup and are also searched to resolve a
        /// typed login and the logged-in user.
        /// </summary>
        private List<Feature.Usuario.UsuarioEntity> list_usuario { get; set; }

        /// <summary>
        /// Entidade atual do formulário
        /// </summary>
        private Feature.Viagem.ViagemEntity Current { get; set; }

        /// <summary>
        /// Layout mestre do formulário
        /// </summary>
        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }
        private TableLayoutControlDesigner LayoutEtiqueta { get; set; }
        private TableLayoutControlDesigner LayoutEquipamento { get; set; }

        #region Controles

        private DevExpress.XtraEditors.GridLookUpEdit le_usuario { get; set; }
        private DevExpress.XtraEditors.TextEdit te_usuario { get; set; }
        private DevExpress.XtraEditors.GridLookUpEdit le_etiqueta { get; set; }
        private DevExpress.XtraEditors.GridLookUpEdit le_equipamento { get; set; }
        /// <summary>
        /// Define o controle do componente TextEdit
        /// </summary>
        private DevExpress.XtraEditors.TextEdit te_codigoviagem { get; set; }
        /// <summary>
        /// Define o controle do componente TextEdit
        /// </summary>
        private DevExpress.XtraEditors.TextEdit te_veiculo_codigo { get; set; }
        /// <summary>
        /// Define o controle do componente TextEdit
        /// </summary>
        private DevExpress.XtraEditors.TextEdit te_veiculo_placa { get; set; }
        /// <summary>
        /// Define o controle do componente DateEdit
        /// </summary>
        private DevExpress.XtraEditors.DateEdit de_Data { get; set; }

        /// <summary>
        /// Define o controle do componente GridControl
        /// </summary>
        private DevExpress.XtraGrid.GridControl grid_resumo { get; set; }

        /// <summary>
        /// Define o controle do componente GridView
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView view_resumo { get; set; }        
        private GridColumn VE_codigo { get; set; }
        private GridColumn VE_descricao { get; set; }
        private GridColumn VE_OS { get; set; }
        private GridColumn VE_Equipamento { get; set; }
        private GridColumn VE_Serie { get; set; }

        private DevExpress.XtraEditors.RadioGroup rd_etiqueta_equipamento { get; set; }
        private DevExpress.XtraEditors.Controls.RadioGroupItem rdi_etiqueta { get; set; }
        private DevExpress.XtraEditors.Controls.RadioGroupItem rdi_equipamento { get; set; }


        private List<OrdemExpedicaoItemEntity> list_itemExpedicao { get; set; }

        #endregion

        #region Métodos

        /// <summary>
        /// Cria nova instância do formulário
        /// </summary>
        public Romaneio(Feature.Viagem.ViagemEntity a_entity)
        {
            Current = a_entity;
            LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            ViagemController = new ViagemController();
            ViagemAtivoBaseController = new ViagemAtivoBaseController();
            
            // Only users whose situacao is Ativo are loaded, so a login typed for any other user
            // fails to resolve in AtualizaUsuario.
            list_usuario = new Dalnovio.Framework.Yoda.YodaRepository<Feature.Usuario.UsuarioEntity>().RetriveAll(x => x.situacao == source.Usuario.UsuarioSituacao.Ativo, y=> y.login.ToString());
            le_usuario = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("usuario", "login", "Usuário",list_usuario, "", "");
            // KeyDown reacts only to Enter and then forwards to the CloseUp overload, so typing
            // and picking from the popup share one code path.
            le_usuario.KeyDown += AtualizaUsuario;
            le_usuario.CloseUp += AtualizaUsuario;

            te_usuario = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();

            // Volumes of this trip feed the label lookup, and its first argument "volume" is the
            // control name that AtualizaViagemAtivo uses to tell a label scan from an equipment
            // scan.
            var list_volume = new Feature.OrdemExpedicao.OrdemExpedicaoController().ReturnVolumesByViagem(Current.viagem);
            le_etiqueta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("volume", "numero", "Número da Etiqueta", list_volume, "", "");
            le_etiqueta.KeyDown += AtualizaViagemAtivo;
            le_etiqueta.CloseUp += AtualizaViagemAtivo;

            // The trip's rows must be loaded before any scan, because both scan paths search this
            // list for a free row to fill.
            list_ViagemAtivoRomaneio = new YodaRepository<ViagemAtivoRomaneio>().RetriveAll(x => x.viagem == a_entity.viagem);
            // The asset list comes from lista_equipamento, which SelecionaViagemAtivo calls again
            // after each successful boarding to refresh this lookup.
            le_equipamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.LookUpEdit().CreateGridLookUpEdit("equipamento", "numero_serie", "Equipamento", lista_equipamento(), "", "");
            le_equipamento.KeyDown += AtualizaViagemAtivo;
            le_equipamento.CloseUp += AtualizaViagemAtivo;

            
            le_etiqueta.Properties.NullText = "Selecione a etiqueta";
            le_etiqueta.Properties.NullValuePrompt = "Selecione a etiqueta";
            le_equipamento.Properties.NullText = "Selecione o equipamento";
            le_equipamento.Properties.NullValuePrompt = "Selecione o equipamento";
            
            te_codigoviagem = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            te_codigoviagem.Text = a_entity.codigo;

            te_veiculo_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            // The null-conditional keeps a trip without a vehicle from throwing; the text is then
            // simply left null.
            te_veiculo_codigo.Text = a_entity.Veiculo?.codigo;
            te_veiculo_placa = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.TextEdit().Create();
            te_veiculo_placa.Text = a_entity.Veiculo?.placa;
            de_Data = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.DateEdit().Create();
            de_Data.EditValue = a_entity.data_inicial;

            // The order in which the items are added sets their indexes: Equipamento is index 0
            // and Etiqueta is index 1, which AtualizaRadio depends on.
            rd_etiqueta_equipamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroup().Create(2); 
            rd_etiqueta_equipamento.SelectedIndexChanged += AtualizaRadio;
            rdi_equipamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroupItem().Create("Equipamento");
            rdi_etiqueta = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroupItem().Create("Etiqueta");
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroup().AddControl(rd_etiqueta_equipamento, rdi_equipamento);
            Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.RadioGroup().AddControl(rd_etiqueta_equipamento, rdi_etiqueta);

            grid_resumo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridControl().Create("Picking", System.Windows.Forms.DockStyle.Fill);
            view_resumo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().Create(grid_resumo, "");
            
            VE_codigo = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Código", "codigo");
            VE_codigo.Visible = true;
            VE_descricao = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Descrição", "descricao");
            VE_descricao.Visible = true;
            VE_Equipamento = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Equipamento", "equipamento");
            VE_Equipamento.Visible = true;
            VE_OS = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "OS", "ordemservico");
            VE_OS.Visible = true;
            VE_Serie = Dalnovio.Framework.TableLayoutControl.LayoutControlComponentDesigner.GridView().CreateColumn(view_resumo, "Série", "serie");
            VE_Serie.Visible = true;
            // The grid is bound to the same list instance that the scan methods modify, so a
            // Refresh is enough to show a newly filled row.
            grid_resumo.DataSource = list_ViagemAtivoRomaneio;

            view_resumo.BestFitColumns();
            // The layout is built before the form's own setup runs, and its control is added
            // afterwards as the form's content.
            GetLayout();
            InitializeComponent();
            this.Controls.Add(LayoutViewEdit.Layout);
            // The automatic user choice waits until the form is shown, once every control exists.
            this.Shown += Romaneio_Shown;

        }

        private void Romaneio_Shown(object sender, EventArgs e)
        {
            // When this configuration flag is false, the operator has to pick the user by hand
            // before scanning.
            var automaticoEmbarqueUsuario = new Feature.Configuracoes.ConfiguracoesController().getConfigurationBool(Feature.Configuracoes.LocacoesConfig.AutoSelectUsuarioEmbarque);

            if (automaticoEmbarqueUsuario)
                this.SelecionarUsuarioNoEmbarque(this.GetUsuarioLogado());
        }

        private List<Feature.Produto.BaseAtivoEntity> lista_equipamento()
        {
            return new Dalnovio.Feature.OrdemExpedicao.OrdemExpedicaoController().ReturnAtivosByViagem(Current.viagem);
        }

        /// <summary>
        /// Each lookup's show flag is tied to the radio index. The equipment lookup gets false when
        /// index 0 (Equipamento) is selected, and the label lookup gets false when index 1
        /// (Etiqueta) is selected.
        /// </summary>
        private void AtualizaRadio(object sender, EventArgs e)
        {
            le_equipamento.UpdateUI(() =>
            {
                LayoutViewEdit.ShowHideControl(le_equipamento, rd_etiqueta_equipamento.SelectedIndex != 0);
            });

            le_etiqueta.UpdateUI(() =>
            {
                LayoutViewEdit.ShowHideControl(le_etiqueta, rd_etiqueta_equipamento.SelectedIndex != 1);
            });
        }

        private void AtualizaViagemAtivo(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                // The KeyEventArgs becomes the CloseUp Value, and that marker lets the shared
                // handler know the input was typed and not picked.
                AtualizaViagemAtivo(sender, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(e));
            }
        }

        private void AtualizaUsuario(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(e.KeyData == Keys.Enter)
            {
                AtualizaUsuario(sender, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(e));
            }
        }

        private void AtualizaUsuario(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            // A non-null Value that is not a KeyEventArgs means a popup pick. Cancelling the popup
            // stops here, while any other close mode copies the picked value into the editor
            // before it is resolved.
            if (e.Value != null && e.Value.GetType()!= typeof(System.Windows.Forms.KeyEventArgs))
            {
                if (e.CloseMode == DevExpress.XtraEditors.PopupCloseMode.Cancel)
                {
                    return;
                }
               ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = e.Value;
            }            

            // An empty editor shows an alert only when the input was typed and the value is null,
            // so an empty pick from the popup passes silently.
            if(((DevExpress.XtraEditors.BaseEdit)sender).EditValue == null || ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString() == String.Empty)
            {
                if (e.Value != null && e.Value.GetType() == typeof(System.Windows.Forms.KeyEventArgs))
                {
                    if(((DevExpress.XtraEditors.BaseEdit)sender).EditValue == null) 
                        GUI.AlertMessage("Não foi possível localizar o item digitado!");
                }
            }
            else
            {
                // The login is matched exactly against the loaded active users, so a login typed
                // for an inactive user reaches the alert below.
                var item = list_usuario.Where(x => x.login == le_usuario.EditValue.ToString()).FirstOrDefault();
                if(item == null)
                {
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
                    return;
                }
                // Setting the Guid is what unlocks scanning, and the name box and lookup are
                // synced to the resolved user.
                this.usuario = item.usuario;

                this.te_usuario.Text = item.nome;
                this.le_usuario.EditValue = item.login;
            }
        }

        /// <summary>
        /// Empties both scan lookups so the next scan starts from a blank field.
        /// </summary>
        private void LimparCombosDeBipagem(DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {            
            this.le_equipamento.EditValue = null;
            this.le_etiqueta.EditValue = null;
            // The CloseUp Value is what the editor takes when its popup closes, so nulling it
            // keeps the picked item from landing back in the lookup that was just cleared.
            e.Value = null;
        }

        private void AtualizaViagemAtivo(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            // This check comes before anything else, so no scan reaches the API without a user.
            if(this.usuario == Guid.Empty)
            {
                GUI.ErrorMessage("Usuário não foi selecionado!");
                return;
            }
            
            // The same typed-or-picked rule as in AtualizaUsuario applies: a cancelled popup is
            // ignored, and a picked value is written into the scanning editor.
            if (e.Value != null && e.Value.GetType() != typeof(System.Windows.Forms.KeyEventArgs))
            {
                if (e.CloseMode == DevExpress.XtraEditors.PopupCloseMode.Cancel)
                {
                    return;
                }
                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = e.Value;
            }

            

            // Here the alert fires for any typed input that leaves the editor empty, whether the
            // value is null or an empty string.
            if (((DevExpress.XtraEditors.BaseEdit)sender).EditValue == null || ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString() == String.Empty)
            {
                if (e.Value != null && e.Value.GetType() == typeof(System.Windows.Forms.KeyEventArgs))
                {
                    GUI.AlertMessage("Não foi possível localizar o item digitado!");
                }
            }
            else
            {
                // Only the label lookup was created with the name "volume", so every other sender,
                // meaning the equipment lookup, takes the serial path.
                if (((Control)sender).Name == "volume")
                {
                    if (!SelecionaViagemVolume())
                    {
                        GUI.AlertMessage("Não existe item disponível para este volume");
                        // This failure path returns without clearing the lookups, so the label the
                        // operator typed stays visible.
                        return;
                    }
                }
                else
                {
                    if (!SelecionaViagemAtivo(e))
                        return;
                }

                // The lookups are cleared only after a scan succeeds. Failures clear them case by
                // case inside SelecionaViagemAtivo.
                LimparCombosDeBipagem(e);
            }
        }

        /// <summary>
        /// Resolves the scanned serial to an asset, finds its expedition item for this trip, and
        /// then picks a matching row of the boarding list. It returns true only when the API
        /// accepted the boarding and the row was filled.
        /// </summary>
        private bool SelecionaViagemAtivo(DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            var valorPreenchido = false;
            Feature.Produto.BaseAtivoEntity ativo;
            if (!le_equipamento.TryResolverAtivoPorSerie("no cadastro de ativos", out ativo))
                return false;

            // A successful resolve can still produce a null asset, and that case is reported as
            // not found.
            if (ativo == null)
            {
                GUI.AlertMessage("Não foi possível localizar o item digitado!");
                return false;
            }

            var controller = new OrdemExpedicaoController();
            // The expedition items are fetched fresh for each scan, and the asset must belong to
            // one of them through objetoservicobase.
            var list_itemExpedicao = controller.ReturnOrdemExpedicaoItemByViagem(Current.viagem);
            if (list_itemExpedicao.Count() <= 0)
            {
                GUI.AlertMessage("Não existe item disponível para este equipamento");
                LimparCombosDeBipagem(e);
                return false;
            }

            var t_Query_item = list_itemExpedicao.Where(x => x.objetoservicobase == ativo.objetoservicobase).FirstOrDefault();
            if (t_Query_item == null)
            {
                GUI.AlertMessage("Não existe item disponível para este equipamento");
                LimparCombosDeBipagem(e);
                return false;
            }

            // The expedition record linked by ra supplies documento, which is the service-order id
            // that the boarding rows are keyed by.
            var t_ra = controller.RetriveAll(x => x.ra == t_Query_item.ra).FirstOrDefault();
            // A row that already has this product, this serial and this service order means the
            // asset was boarded before, so the scan is rejected.
            var item_viagemativo = list_ViagemAtivoRomaneio.Where(y => y.produto_id == ativo.produto && y.serie == ativo.numero_serie && y.ordemservico_id == t_ra.documento).FirstOrDefault();

            if (item_viagemativo == null)
            {
                // The first choice is a free row (equipamento null) tied to the same
                // ordemservicoobjetoservico as the expedition item. For example, with two free
                // rows for product P in one order, tied to objects A and B, an item tied to B
                // fills B's row.
                item_viagemativo = list_ViagemAtivoRomaneio.Where(y => y.produto_id == ativo.produto && y.equipamento == null && y.ordemservico_id == t_ra.documento && y.ordemservicoobjetoservico == t_Query_item.ordemservicoobjetoservico).FirstOrDefault();
                if(item_viagemativo == null)
                {
                    // The fallback is any free row for the same product and service order; in the
                    // example above this catches an item whose own row is already taken.
                    item_viagemativo = list_ViagemAtivoRomaneio.Where(y => y.produto_id == ativo.produto && y.equipamento == null && y.ordemservico_id == t_ra.documento).FirstOrDefault();
                }
            }
            else
            {
                GUI.AlertMessage("Este item já foi embarcado!");
                return false;
            }


            if (item_viagemativo != null)
            {
                // Ids are sent as strings. viagemobjetoservicobase is the chosen row's id, and
                // viagem_retirada false marks this as boarding, not removal.
                var data = new ViagemAtivoBaseAlterarAPI();
                data.objetoservicobase = ativo.objetoservicobase.ToString();
                data.produto = ativo.produto.ToString();
                data.viagem = item_viagemativo.viagem.ToString();
                data.viagemobjetoservicobase = item_viagemativo.id.ToString();
                data.viagem_retirada = false;
                data.usuario = usuario.ToString();

                APIResultSet result;
                // The API controller is disposed right after the single call.
                using (var api = new APIController())
                {
                    result = api.ExecuteAPI(data);
                }

                // On an API error the row stays free and the lookups keep their values; the
                // message from the result is shown to the operator.
                if (result.HasError())
                {
                    GUI.AlertMessage(result.Mensagem);
                    return false;
                }

                // The equipment list is reloaded from the trip after each boarding, so the lookup
                // reflects the new state.
                le_equipamento.Properties.DataSource = lista_equipamento();
                valorPreenchido = true;

                // Only the in-memory row is updated, because the list is not reloaded from the
                // database.
                item_viagemativo.equipamento = ativo.codigo;
                item_viagemativo.serie = ativo.numero_serie;

                grid_resumo.Refresh();
                view_resumo.BestFitColumns();
            }
            else
            {
                GUI.AlertMessage("Não existe item disponível para este equipamento");
                LimparCombosDeBipagem(e);
            }
            return valorPreenchido;
        }

        /// <summary>
        /// Boards every expedition item packed under the typed volume number. It returns true when
        /// at least one item was accepted by the API.
        /// </summary>
        private bool SelecionaViagemVolume()
        {
            int volume;
            bool valorPreenchido = false;
            // The caller has already checked that EditValue is not empty, so ToString is safe
            // here; non-numeric text such as "12A" is rejected.
            if(!int.TryParse(this.le_etiqueta.EditValue.ToString(), out volume))
            {
                GUI.ErrorMessage("Apenas número inteiros são válidos para volume");
                return false;
            }

            // The items are looked up by volume number alone, and only those that match a free row
            // of this trip's list go on to the API.
            var list_itemExpedicao = new OrdemExpedicaoItemController().RetriveAll(x => x.volume == volume);

            if(!(list_itemExpedicao.Count > 0))
            {
                GUI.ErrorMessage("Não foi possível localizar o item");
                return false;
            }

            // Inside the lambda, return moves on to the next item. An API error on one item shows
            // an alert but does not stop the rest.
            list_itemExpedicao.ForEach(x => {
                var Query_itemBase = new BaseAtivoController().RetriveOne(y => y.objetoservicobase == x.objetoservicobase);
                var t_ra = new OrdemExpedicaoController().RetriveOne(y => y.ra == x.ra);
                var os = new OrdemServicoController().RetriveOne(z => z.ordemservico == t_ra.documento);
                // Rows are matched by service-order number (os.numero) and product, and only free
                // rows are taken, so each item claims a different row.
                var item_viagemativo = this.list_ViagemAtivoRomaneio.Where(y => y.ordemservico == os.numero && y.produto_id == Query_itemBase.produto && y.equipamento == null).FirstOrDefault();
                
                if (item_viagemativo == null)
                    return;
                
                var data = new ViagemAtivoBaseAlterarAPI();
                data.objetoservicobase = Query_itemBase.objetoservicobase.ToString();
                data.produto = Query_itemBase.produto.ToString();
                data.viagem = item_viagemativo.viagem.ToString();
                data.viagemobjetoservicobase = item_viagemativo.id.ToString();
                data.viagem_retirada = false;
                data.usuario = usuario.ToString();

                APIResultSet result;
                using (var api = new APIController())
                {
                    result = api.ExecuteAPI(data);
                }

                if (result.HasError())
                {
                    GUI.AlertMessage(result.Mensagem);
                    return;
                }

                // For example, if a volume holds three items and two of them find free rows that
                // the API accepts, the method returns true; if none match, the caller shows its
                // volume alert.
                valorPreenchido = true;

                // As in the equipment path, the row is filled only after the API succeeds, so a
                // failed call leaves it free for a later scan.
                item_viagemativo.equipamento = Query_itemBase.codigo;
                item_viagemativo.serie = Query_itemBase.numero_serie;

                // The grid is redrawn after each item, so filled rows show up one by one.
                grid_resumo.Refresh();
                view_resumo.BestFitColumns();        
            });

            return valorPreenchido;
        }

        /// <summary>
        /// It is called once from the constructor. Each further call would run AddRows(5) again and
        /// rebuild the layout.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit.AddRows(5);

            // Row one holds the user lookup and, beside it, the name of the resolved user.
            LayoutViewEdit.GetRow()
                .NewItem(le_usuario, 1, 4).SetItemText("Usuário").BackToRow()
                .NewItem(te_usuario, 5, 8).BackToRow()                
            .BackToLayoutControl();

            // Both scan lookups are placed with the same (5, 8) pair in this row, and
            // AtualizaRadio decides which of them is offered.
            LayoutViewEdit.GetRow()
                .NewItem(rd_etiqueta_equipamento, 1, 4).SetItemText("Confirmação de Entrega/Retirada").BackToRow()
                .NewItem(le_equipamento,5, 8).BackToRow()
                .NewItem(le_etiqueta, 5, 8).BackToRow()
            .BackToLayoutControl();

            LayoutViewEdit.GetRow()
                .NewItem(te_codigoviagem, 1, 3).SetItemText("Código de Viagem").BackToRow()
                .NewItem(te_veiculo_codigo, 4, 3).SetItemText("Veículo").BackToRow()
                .NewItem(te_veiculo_placa, 7, 3).SetItemText("Placa").BackToRow()
                .NewItem(de_Data, 10, 3).SetItemText("Data").BackToRow()
            .BackToLayoutControl();

            // The last row used gives the whole width to the boarding grid.
            LayoutViewEdit.GetRow()
                .NewItem(grid_resumo, 1, 12).BackToRow()
            .BackToLayoutControl();
            
            // Build runs only after all rows are filled, and the finished layout is returned to
            // the constructor.
            LayoutViewEdit.Build();
            return LayoutViewEdit;
        }

        /// <summary>
        /// Seleciona um novo Usuário em função do valor informado
        /// </summary>       
        protected void SelecionarUsuarioNoEmbarque(Feature.Usuario.UsuarioEntity usuario)
        {
            // A null user leaves the current selection untouched, and scanning stays locked if no
            // user was chosen yet.
            if (usuario == null)
                return;

            this.le_usuario.EditValue = usuario.login;
            this.te_usuario.Text = usuario.nome;
            this.usuario = usuario.usuario;
        }

        /// <summary>
        /// Retorna o ID do usuário logado.
        /// </summary>
        private Guid IdUsuarioLogado
        {
            get
            {
                // The current user comes from the database session, and it is read again on each
                // access.
                return DataBaseSessionSingleton.GetInstance().GetSession().User.Id;
            }
        }

        /// <summary>
        /// Retorna a entidade do usuário logado.
        /// </summary>
        protected Feature.Usuario.UsuarioEntity GetUsuarioLogado()
        {
            // The session user is matched against the active-user list, so an inactive or missing
            // user yields null.
            return this.list_usuario
                    .Where(u => u.usuario == this.IdUsuarioLogado)
                    .FirstOrDefault();
        }
        #endregion

        #region Windows Form Designer
        private System.ComponentModel.IContainer components = null;

        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // Romaneio
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(807, 551);
            this.Name = "Romaneio";
            this.ShowIcon = false;
            this.Text = "Embarcar na Viagem";
            this.ResumeLayout(false);

        }


        #endregion
    }
}
