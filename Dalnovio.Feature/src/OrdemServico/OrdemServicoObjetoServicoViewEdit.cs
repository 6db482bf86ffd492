/*
 * Builds the edit form for one equipment item of a service order: it creates the editors, lays
 * them out, binds them to entity fields, and registers insert, update, delete and validation with
 * the Yoda base view. When the current item changes, OnChangedCurrent reloads the parent order. It
 * then either fills the read-only product and asset texts or, in product-swap mode, narrows the
 * product lookup to products the client has rented. Next it sets the status label, shows or hides
 * sections by order category, and locks fields for closed orders or blocked pickups. The parent
 * order and the current item are kept in fields that ManageLookup and the validators read later. A
 * button requests a shipping order through an API call, and the freight value can be looked up
 * from the per-product price table.
 */
using DevExpress.XtraEditors;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Feature.TabelaDePreco;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Generic edit view over OrdemServicoObjetoServicoEntity; the framework calls
    /// CreateComponents, ConfigureLookups, GetLayout, Bind and OnChangedCurrent, and these
    /// overrides fill in the item-specific parts.
    /// </summary>
    public class OrdemServicoObjetoServicoViewEdit : YodaViewEdit<OrdemServicoObjetoServicoEntity>
    {
        #region Pseudo Properties
        /// <summary>
        /// Current item, assigned in OnChangedCurrent before ManageLookup runs; ManageLookup reads
        /// its key to find the delivery item that a swap refers to.
        /// </summary>
        OrdemServicoObjetoServicoEntity OrdemServicoObjetoServico;

        private OrdemServicoObjetoServicoController Controller { get; set; }
        /// <summary>
        /// Parent order of the current item, stored in OnChangedCurrent; ManageLookup reassigns it
        /// itself, and the validators read its category, origin and business area.
        /// </summary>
        private OrdemServicoEntity OrdemServico { get; set; }
        /// <summary>
        /// Assets the order's client holds with situation Locado; ManageLookup refills it each time
        /// and turns it into the product filter.
        /// </summary>
        private List<AtivoEntity> list_ativos { get; set; }

        #endregion
        #region Fields
        /// <summary>
        /// Public switch read in OnChangedCurrent: when true, it keeps the freight editor enabled
        /// even for Retirada orders under per-product pricing.
        /// </summary>
        public bool calcular_frete_retirada;
        /// <summary>
        /// Set once by the constructor; when true the product is chosen in le_produto and validated
        /// as required, otherwise it is shown read-only in te_codigo_produto and te_produto.
        /// </summary>
        private bool TrocaProduto { get; set; }

        /// <summary>
        /// Lookup wrapper over le_produto and te_produto, created in ConfigureLookups; ManageLookup
        /// needs it to exist before it adds constraints.
        /// </summary>
        private ProdutoViewLookup ProdutoLookup { get; set;  }

        private DevExpress.XtraEditors.SearchLookUpEdit le_produto { get; set; }
        private DevExpress.XtraEditors.TextEdit te_codigo_produto { get; set; }
        private DevExpress.XtraEditors.TextEdit te_produto { get; set; }

        private DevExpress.XtraEditors.TextEdit te_codigo_ativo { get; set; }
        private DevExpress.XtraEditors.TextEdit te_ativo { get; set; }

        private DevExpress.XtraEditors.TextEdit te_codigo_ativoARetirar { get; set; }
        private DevExpress.XtraEditors.TextEdit te_ativoARetirar { get; set; }

        private DevExpress.XtraEditors.ComboBoxEdit cb_viagem_entregue_retirado { get; set; }

        private DevExpress.XtraEditors.MemoEdit me_observacao { get; set; }

        private DevExpress.XtraEditors.SimpleButton btn_gerarRA { get; set; }
        private DevExpress.XtraEditors.TextEdit te_numeroOrdemExpedicao { get; set; }
        private DevExpress.XtraEditors.CheckEdit ck_complementado { get; set; }

        private DevExpress.XtraEditors.CalcEdit ce_valorfrete { get; set; }

     /// <summary>
     /// Parent container of the status combo, captured on the first status change; the
     /// reship-charge checkbox is added to and removed from it.
     /// </summary>
     private System.Windows.Forms.Control ctrl_ { get; set; }

        private DevExpress.XtraEditors.CheckEdit ck_Cobrar_reenvio { get; set; }
       /// <summary>
       /// Freight item key passed to the price table in AtualizaFrete; this class reads it but
       /// never assigns it.
       /// </summary>
       public System.Guid ItemFrete;

        /// <summary>
        /// Read once in the constructor from the configuration; it switches the reship-charge
        /// checkbox, the freight visibility and the freight lookup.
        /// </summary>
        private bool UtilizaTabelaDePrecoPorProduto = false;
        #endregion

        #region Constructors
        /// <summary>
        /// TrocaProduto defaults to false, which gives the read-only product display.
        /// </summary>
        public OrdemServicoObjetoServicoViewEdit(bool TrocaProduto = false)
            : base("No caption defined.")
        {
            Controller = new OrdemServicoObjetoServicoController();
            UtilizaTabelaDePrecoPorProduto = new ConfiguracoesController().UtilizaTabelaDePrecoPorProduto();
            this.TrocaProduto = TrocaProduto;
        }
        #endregion

        #region Controller
        public override Framework.Yoda.YodaController<OrdemServicoObjetoServicoEntity> GetController()
        {
            return Controller;
        }
        #endregion

        #region Methods
        public override void CreateComponents()
        {
            // The base components must exist first; every editor below is then created before
            // layout and binding use them.
            base.CreateComponents();
 
            this.le_produto = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();

            this.te_codigo_produto = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_produto = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.te_codigo_ativo = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_ativo = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.te_codigo_ativoARetirar = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_ativoARetirar = LayoutControlComponentDesigner.TextEdit().Create(false);

            // Combo filled from the SituacaoViagemAtivoBase values; its change handler decides
            // whether the reship-charge checkbox is present.
            this.cb_viagem_entregue_retirado = LayoutControlComponentDesigner.ComboBox().Create<SituacaoViagemAtivoBase>(false, true);
            this.cb_viagem_entregue_retirado.EditValueChanged += Cb_viagem_entregue_retirado_EditValueChanged;

            this.ck_Cobrar_reenvio = LayoutControlComponentDesigner.CheckEdit().Create("Cobrar viagem perdida");

            this.me_observacao = LayoutControlComponentDesigner.MemoEdit().Create();

            this.btn_gerarRA = LayoutControlComponentDesigner.Button().CreateSimpleButton("Gerar Ordem de Expedição",btn_ordemExpedicaoClick);
            this.te_numeroOrdemExpedicao = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.ck_complementado = LayoutControlComponentDesigner.CheckEdit().Create();
            // Read-only flag: the checkbox is bound to complementado but the user cannot toggle
            // it.
            this.ck_complementado.Enabled = false;

            this.ce_valorfrete = LayoutControlComponentDesigner.CalcEdit().Create();
        }

        /// <summary>
        /// Reads the combo's selected status by casting EditValue to SituacaoViagemAtivoBase.
        /// </summary>
        private SituacaoViagemAtivoBase situacao(ComboBoxEdit combo) => (SituacaoViagemAtivoBase)combo.EditValue;

        /// <summary>
        /// Shows the reship-charge checkbox only under per-product pricing when the status is
        /// Reenviar or Nao. Adding it ticks it, and removing it clears it, so a hidden box never
        /// leaves cobrar_reenvio true through the binding. For example, switching Nao to Sim
        /// removes the box and sets Checked false.
        /// </summary>
        private void Cb_viagem_entregue_retirado_EditValueChanged(object sender, EventArgs e)
        {
           // The parent is cached on the first call, so later adds and removes act on the same
           // container even while the checkbox is detached.
           if (ctrl_ == null) ctrl_ = cb_viagem_entregue_retirado.Parent;

           if (UtilizaTabelaDePrecoPorProduto && (new SituacaoViagemAtivoBase[] { SituacaoViagemAtivoBase.Reenviar, SituacaoViagemAtivoBase.Nao }).Contains(situacao(sender as ComboBoxEdit)))
            {
                // The Contains check stops the box from being added twice and from being re-ticked
                // when the status moves between Reenviar and Nao.
                if (!ctrl_.Controls.Contains(ck_Cobrar_reenvio))
                {
                    ctrl_.Controls.Add(ck_Cobrar_reenvio);
                    ck_Cobrar_reenvio.Checked = true;
                }
            } else if (ctrl_.Controls.Contains(ck_Cobrar_reenvio))
            {
                // The box's Parent is ctrl_ here, because the Contains check above has just
                // passed.
                ck_Cobrar_reenvio.Parent.Controls.Remove(ck_Cobrar_reenvio);
                ck_Cobrar_reenvio.Checked = false;
            }
        }
        
        private void btn_ordemExpedicaoClick(object sender, EventArgs e)
        {
            // The API request needs a note, so an empty or null observacao stops the request
            // before any question is asked.
            if (string.IsNullOrEmpty(this.GetCurrent().observacao))
            {
                GUI.AlertMessage("Não é possível gerar uma Ordem de Expedição sem a Observação");
                return;
            }
            
            bool issue = GUI.QuestionMessage("Gostaria de Gerar uma ordem de expedição?");
            if (issue)
            {
                APIResultSet resultSet;
                // The controller is disposed as soon as the call returns; only the result set is
                // used afterwards.
                using (var controller = new APIController(null, null))
                {
                    var api = new OrdemExpedicaoNovoByOSAPI();
                    // The request carries the parent order id as documento, the session user id,
                    // and this item's key as a string.
                    api.documento = this.GetCurrent().ordemservico_id;
                    api.origem = 0;
                    api.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
                    api.ordemservicoobjetoservico = GetCurrent().ordemservicoobjetoservico.ToString();

                    resultSet = controller.ExecuteAPI(api);
                }

                // The API outcome is shown as an error or an info message; on success nothing on
                // the form is refreshed here.
                if (resultSet.HasError())
                {
                    GUI.ErrorMessage(resultSet.Mensagem);
                }
                else
                {
                    GUI.InfoMessage("Gerada Ordem Expedição com sucesso!");
                }
            }
        }

        public override Framework.TableLayoutControl.TableLayoutControlDesigner GetLayout()
        {
           // The form is built as a table layout of rows; each NewItem places a control by column,
           // and SetItemText adds its caption.
           base.LayoutViewEdit.AddRows(8);

            // In swap mode the first cell holds the searchable le_produto, otherwise the read-only
            // product code box.
            base.LayoutViewEdit.GetRow()
                .NewItem(TrocaProduto ? (Control)le_produto : te_codigo_produto, 1, 4).SetItemText("Produto", true)
                    .BackToRow()
                .NewItem(te_produto, 5, 8)
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(te_codigo_ativo, 1, 4).SetItemText("Equipamento", true)
                    .BackToRow()
                .NewItem(te_ativo, 5, 4)
                    .BackToRow()
                .NewItem(ce_valorfrete, 9, 4).SetItemText("Valor Frete", true)
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(te_codigo_ativoARetirar, 1, 4).SetItemText("Equipamento a Retirar", true)
                    .BackToRow()
                .NewItem(te_ativoARetirar, 5, 4)
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(cb_viagem_entregue_retirado, 1, 4).SetItemText("Entregue/Retirado?", true)
                    .BackToRow()
                .NewItem(ck_Cobrar_reenvio, 2, 8).SetSpacing(23, 0, 20, 10)
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(me_observacao, 1, 12).SetItemText("Observação", true)
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(this.btn_gerarRA, 1, 4)
                .BackToRow()
                .NewItem(te_numeroOrdemExpedicao, 5, 5).SetItemText("Ordem de Expedição Gerada", true)
                    .BackToRow()
                .BackToLayoutControl()
            .GetRow()
                .NewItem(ck_complementado, 1, 4).SetItemText("Complementado?", true)
                    .BackToRow()
            .BackToLayoutControl().Build();

            return base.LayoutViewEdit;
        }

        /// <summary>
        /// Rebuilds the product lookup filter for swap mode. It loads the parent order, collects
        /// the products of assets the client has rented, and picks a filter by order category. It
        /// always adds a rentable-only condition before refreshing. With no rented assets it skips
        /// the lookup refresh and may warn instead.
        /// </summary>
        private void ManageLookup(OrdemServicoObjetoServicoEntity entity)
        {

            // Old constraints are cleared first so filters from a previous item do not pile up on
            // the lookup.
            ProdutoLookup.ClearConstraints();

            /*Pega a categoria de Produto de Origem (caso tenha sido uma OS de Entrega Troca)*/
            

            var os = entity.ordemservico_id;
            using (var controller = new OrdemServicoController())
            {
                this.OrdemServico = controller.RetriveOne(x => x.ordemservico == os);
            }

            string apenas_alugaveis_do_cliente = string.Empty;

            // Only assets whose holder is the order's client and whose situation is Locado count
            // as rented.
            list_ativos = (new AtivoController()).RetriveAll(x => x.detentor_id == this.OrdemServico.cliente_id
            && x.situacao == SituacaoHistoricoAtivo.Locado);

            // Stays null unless the order is EntregaTroca and a delivery item whose origin key
            // equals this item's key is found.
            Guid? categoria_origem = null;
            if (this.OrdemServico.OrdemServicoCategoria.tipo == OrdemServicoCategoria.EntregaTroca)
            {
                /* Pega o Item de entrega em que a Troca se refere */
                OrdemServicoObjetoServicoEntity teste = Controller.RetriveOne(x => x.ordemservicoobjetoservico_origem == OrdemServicoObjetoServico.ordemservicoobjetoservico);
                if (teste != null)
                {
                    YodaRepository<ProdutoEntity> t = new YodaRepository<ProdutoEntity>(false);
                    // The origin category comes from the product of that related item.
                    categoria_origem = t.RetriveOne(x => x.produto == teste.produto_id).categoriadeproduto; // pega a categoria do Produto Origem.
                    /* Fim pega a categoria de Produto de Origem */
                }
            }


            // Builds a quoted, parenthesised list of product keys, e.g. assets with products A and
            // B give "('A','B'" here and "('A','B')" after the closing parenthesis below. Repeated
            // products are listed again.
            foreach (var item in list_ativos)
            {
                if (apenas_alugaveis_do_cliente == string.Empty)
                {
                    apenas_alugaveis_do_cliente = "('" + item.produto + "'";
                }
                else
                {
                    apenas_alugaveis_do_cliente += ",'" + item.produto + "'";
                }
            }

            // The product lookup is editable unless the order is a pickup category (Retirada or
            // RetiradaTroca).
            le_produto.Enabled = this.OrdemServico.OrdemServicoCategoria.tipo != OrdemServicoCategoria.Retirada &&
                this.OrdemServico.OrdemServicoCategoria.tipo != OrdemServicoCategoria.RetiradaTroca &&
                this.OrdemServico.OrdemServicoCategoria.tipo != OrdemServicoCategoria.RetiradaTroca;

            // A non-empty list means the client has at least one rented asset.
            if (apenas_alugaveis_do_cliente != string.Empty)
            {
                apenas_alugaveis_do_cliente += ")";

                switch (this.OrdemServico.OrdemServicoCategoria.tipo)
                {
                    case OrdemServicoCategoria.EntregaTroca:
                        // A known origin category filters products by that category; otherwise the
                        // client's rented products are offered.
                        if (categoria_origem != Guid.Empty && categoria_origem.HasValue)
                        {
                            // Filtra itens que atenda a Categoria de Produto de Origem
                            ProdutoLookup.PushConstraint("categoriadeproduto", new YodaViewGetCurrentValue(() => { return categoria_origem; }), true);
                        }
                        else
                        {
                            ProdutoLookup.PushCondition(new YodaExpConditionIn<BaseAtivoEntity>("produto", apenas_alugaveis_do_cliente));
                        }
                        OcultaEquipamentosARetirar(false);
                        break;
                    case OrdemServicoCategoria.TransferenciaEntrega:
                        ProdutoLookup.PushCondition(new YodaExpConditionIn<BaseAtivoEntity>("produto", apenas_alugaveis_do_cliente));
                        OcultaEquipamentosARetirar(false);
                        break;
                    case OrdemServicoCategoria.RetiradaTroca:
                        ((Control)le_produto).UpdateUI(() => { ((Control)le_produto).Enabled = false; });
                        OcultaEquipamentosARetirar(true);
                        break;
                    case OrdemServicoCategoria.Manutencao:
                        ProdutoLookup.PushCondition(new YodaExpConditionIn<BaseAtivoEntity>("produto", apenas_alugaveis_do_cliente));
                        OcultaEquipamentosARetirar(true);
                        break;
                    default:
                        OcultaEquipamentosARetirar(true);
                        break;
                }
                // Added for every category, so only products flagged as rentable are offered.
                ProdutoLookup.PushCondition(new YodaExpConditionEquals<ProdutoEntity>("locacao", true.ToString()));
                // The lookup is initialised once, on first use, and refreshed every time so the
                // new constraints take effect.
                if (ProdutoLookup.DataSource == null)
                    ProdutoLookup.Init();

                ProdutoLookup.Refresh();
            }
            else
            {
                OcultaEquipamentosARetirar(true);
                // The alert appears when the category is EntregaTroca, RetiradaTroca or
                // Manutencao, the cases that work from the client's rented equipment.
                if (!(this.OrdemServico.OrdemServicoCategoria.tipo != OrdemServicoCategoria.EntregaTroca &&
                    this.OrdemServico.OrdemServicoCategoria.tipo != OrdemServicoCategoria.RetiradaTroca) || this.OrdemServico.OrdemServicoCategoria.tipo == Feature.OrdemServico.OrdemServicoCategoria.Manutencao)
                {
                    GUI.AlertMessage("Este cliente não tem equipamentos alugados conosco");
                }
            }
        }

        /// <summary>
        /// Runs on each change of the current item. It loads the parent order onto the entity,
        /// fills the product and asset displays or the swap lookup, and sets the status label and
        /// the shipping-order section by category. It then sets section and freight visibility and
        /// finally applies the locks.
        /// </summary>
        public override void OnChangedCurrent(OrdemServicoObjetoServicoEntity entity)
        {
            base.OnChangedCurrent(entity);

            // The parent order is loaded onto the entity first, because the category switch, the
            // locks and OrdemServicoEstaEncerrada below read entity.OrdemServico.
            entity.OrdemServico = new OrdemServicoController().RetriveOne(x => x.ordemservico == entity.ordemservico_id);
            OrdemServicoObjetoServico = entity;

            if (this.TrocaProduto)
                ManageLookup(entity);
            else
            {

                // The texts are filled only while the boxes are empty.
                if (te_codigo_produto.Text == string.Empty)
                {
                    ProdutoEntity te_produto = (new ProdutoController()).RetriveByID(new ProdutoEntity() { produto = entity.produto_id.Value });
                    te_codigo_produto.Text = te_produto.codigo;
                    this.te_produto.Text = te_produto.especificacao;
                    // The freight lookup runs only when the freight editor is already enabled and
                    // visible; those flags are set further down, so this reads the state left by
                    // the previous call.
                    if (ce_valorfrete.Enabled && ce_valorfrete.Visible)
                        AtualizaFrete(te_produto);
                }

                if (te_ativo.Text == string.Empty)
                {
                    // Without a linked asset the texts hold a prompt telling the user to choose
                    // the equipment on the order screen.
                    if (!entity.objetoservicobase_id.HasValue)
                    {
                        te_codigo_ativo.Text = "Nenhum selecionado";
                        te_ativo.Text = "Selecione na tela da OS";
                    }
                    else
                    {
                        BaseAtivoEntity te_ativo = (new BaseAtivoController()).RetriveByID(new BaseAtivoEntity() { objetoservicobase = entity.objetoservicobase_id.Value });
                        te_codigo_ativo.Text = te_ativo.codigo;
                        this.te_ativo.Text = te_ativo.numero_serie;
                    }
                }

                // The asset to be picked up is shown only when the item references one.
                if (entity.objetoservicobasearetirar_id != null && te_ativoARetirar.Text == string.Empty)
                {
                    BaseAtivoEntity te_ativoARetirar = (new BaseAtivoController()).RetriveByID(new BaseAtivoEntity { objetoservicobase = entity.objetoservicobasearetirar_id.Value });
                    this.te_codigo_ativoARetirar.Text = te_ativoARetirar.codigo;
                    this.te_ativoARetirar.Text = te_ativoARetirar.numero_serie;
                }
            }


            var item_label = string.Empty;
            // The shipping-order section starts hidden and is shown again only for Manutencao.
            OcultaGeracaoOrdemExpedicao(true);

            // Picks the status caption by category; categories not listed leave the caption empty.
            switch (entity.OrdemServico.OrdemServicoCategoria.tipo)
            {
                case OrdemServicoCategoria.Retirada:
                case OrdemServicoCategoria.RetiradaTroca:
                case OrdemServicoCategoria.TransferenciaRetirada:
                    item_label = "Retirada realizada?";
                    break;

                case OrdemServicoCategoria.Manutencao:
                    item_label = "Manutenção realizada?";
                    // A maintenance item without a shipping-order number asks the controller to
                    // include one. The number is read back from the entity just after that call.
                    if (string.IsNullOrEmpty(entity.numero_ordemexpedicao))
                    {
                        this.Controller.IncluirOrdemDeExpedicao(entity);
                    }

                    ((Control)this.te_numeroOrdemExpedicao).UpdateUI(() =>
                    {
                        this.te_numeroOrdemExpedicao.EditValue = entity.numero_ordemexpedicao;
                        this.GetCurrent().numero_ordemexpedicao = entity.numero_ordemexpedicao;
                    });

                    // The manual generate button stays enabled only while the item still has no
                    // number.
                    this.btn_gerarRA.Enabled = string.IsNullOrEmpty(entity.numero_ordemexpedicao);


                    OcultaGeracaoOrdemExpedicao(false);
                    break;

                case OrdemServicoCategoria.Entrega:
                case OrdemServicoCategoria.EntregaTroca:
                case OrdemServicoCategoria.TransferenciaEntrega:
                    item_label = "Entrega realizada?";
                    break;


            }

            SetItemText(cb_viagem_entregue_retirado, item_label, true);

            // Replaces the parent order field with the one loaded above, and the validators then
            // see this item's order.
            this.OrdemServico = entity.OrdemServico;

            // Whatever ManageLookup decided, the to-pick-up asset fields end up shown only for
            // EntregaTroca and TransferenciaEntrega and hidden for every other category.
            OcultaEquipamentosARetirar(!(new OrdemServicoCategoria[] { OrdemServicoCategoria.EntregaTroca, OrdemServicoCategoria.TransferenciaEntrega}).Contains(this.OrdemServico.OrdemServicoCategoria.tipo));

            if (ce_valorfrete != null)
            {
                // Passes !UtilizaTabelaDePrecoPorProduto in the same flag position the oculta
                // helpers use.
                ShowHideControl(ce_valorfrete, !UtilizaTabelaDePrecoPorProduto);
                // Disabled only when per-product pricing is on and the order is Retirada, unless
                // calcular_frete_retirada is set. For example, pricing on, Retirada and the switch
                // off give Enabled false.
                ce_valorfrete.Enabled = !(UtilizaTabelaDePrecoPorProduto && entity.OrdemServico.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Retirada) || calcular_frete_retirada;
            }

            // The three locks only ever set Enabled to false; none of them turns a control back
            // on.
            BloquearEdicaoQuandoOSEncerrada(entity);
            BloquearRetiradaRealizadaAposRecepcao(entity);
            BloquearRetiradaRealizadaSeEntregaNaoEntregue(entity);
        }

        /// <summary>
        /// Determina se a OS Pai (OrdemServicoEntity) informada na OSObjServico está EncerrADA,
        /// caregando-a do banco se necessário.
        /// </summary>
        private bool OrdemServicoEstaEncerrada(OrdemServicoObjetoServicoEntity entity)
        {
            // A missing entity or parent key counts as not closed.
            if (entity == null || entity.ordemservico_id == null)
                return false;

            // The parent is looked up in order: the one attached to the entity, then the cached
            // field when its key matches, then a fresh database read. An order that is not found
            // counts as not closed.
            if (entity.OrdemServico != null)
                return entity.OrdemServico.situacao == SituacaoOrdemServico.Encerrada;

            if (this.OrdemServico != null && this.OrdemServico.ordemservico == entity.ordemservico_id)
                return this.OrdemServico.situacao == SituacaoOrdemServico.Encerrada;

            OrdemServicoEntity os = new OrdemServicoController().RetriveOne(x => x.ordemservico == entity.ordemservico_id);
            return os != null && os.situacao == SituacaoOrdemServico.Encerrada;
        }

        /// <summary>
        /// For a closed order, status, note and reship charge are made read-only; product, freight
        /// and the other fields are left as they are.
        /// </summary>
        private void BloquearEdicaoQuandoOSEncerrada(OrdemServicoObjetoServicoEntity entity)
        {
            if (!OrdemServicoEstaEncerrada(entity))
                return;

            cb_viagem_entregue_retirado.Enabled = false;
            me_observacao.Enabled = false;
            ck_Cobrar_reenvio.Enabled = false;
        }

        /// <summary>
        /// (Recepção) Em OS de retirada, a retirada já marcada (cb_viagem_entregue_retirado = Sim)
        /// fica travada quando o equipamento já passou pela recepção.
        /// </summary>
        private void BloquearRetiradaRealizadaAposRecepcao(OrdemServicoObjetoServicoEntity entity)
            {
            // Applies only to Retirada and RetiradaTroca items already marked Sim; the controller
            // then decides whether the asset has reached reception.
            if (entity == null || entity.OrdemServico == null)
                return;

            var tipo = entity.OrdemServico.OrdemServicoCategoria.tipo;
            if (tipo != OrdemServicoCategoria.Retirada && tipo != OrdemServicoCategoria.RetiradaTroca)
                return;

            if (entity.situacao_entregaretirada != SituacaoViagemAtivoBase.Sim)
                return;

            // Já chegou na recepção? => não pode marcar a retirada (fica travada).
            if (Controller.PassouPelaRecepcao(entity.ordemservicoobjetoservico, entity.ordemservico_id))
                cb_viagem_entregue_retirado.Enabled = false;

            }

        /// <summary>
        /// Um item de retirada da troca fica travado enquanto o item de entrega
        /// da troca correspondente não foi entregue.
        /// </summary>
        private void BloquearRetiradaRealizadaSeEntregaNaoEntregue(OrdemServicoObjetoServicoEntity entity)
            {
            // Only RetiradaTroca items are checked; the combo is locked while the controller
            // reports the origin delivery as not delivered.
            if (entity == null || entity.OrdemServico == null)
                return;

            if (entity.OrdemServico.OrdemServicoCategoria.tipo != OrdemServicoCategoria.RetiradaTroca)
                return;

            if (Controller.EntregaOrigemNaoEntregue(entity.ordemservicoobjetoservico))
                cb_viagem_entregue_retirado.Enabled = false;
        }

        /// <summary>
        /// The oculta flag is passed straight to ShowHideControl for the number box and the
        /// generate button, each on its own UI thread.
        /// </summary>
        private void OcultaGeracaoOrdemExpedicao(bool oculta)
        {
            ((Control)this.te_numeroOrdemExpedicao).UpdateUI(() => { base.ShowHideControl(this.te_numeroOrdemExpedicao, oculta); });

            ((Control)this.btn_gerarRA).UpdateUI(() => { base.ShowHideControl(this.btn_gerarRA, oculta); });
        }

        /// <summary>
        /// Hides or shows the code and serial of the asset to be picked up, together, on the UI
        /// thread.
        /// </summary>
        private void OcultaEquipamentosARetirar(bool oculta)
        {
            ((Control)this.te_ativoARetirar).UpdateUI(() => { base.ShowHideControl(this.te_ativoARetirar, oculta); });
            ((Control)this.te_codigo_ativoARetirar).UpdateUI(() => base.ShowHideControl(this.te_codigo_ativoARetirar, oculta));
        }

        /// <summary>
        /// The base binding runs first; the product lookup is bound only in swap mode, because only
        /// then is it on the form.
        /// </summary>
        public override void Bind(OrdemServicoObjetoServicoEntity a_entity)
        {
            base.Bind(a_entity);

            if (this.TrocaProduto)
                base.BindTo(ProdutoLookup, "Produto");

            BindTo(cb_viagem_entregue_retirado, "situacao_entregaretirada");
            BindTo(ck_Cobrar_reenvio, "cobrar_reenvio");
            BindTo(me_observacao, "observacao");
            BindTo(ck_complementado, "complementado");
            BindTo(ce_valorfrete, "valor_frete");

        }

        /// <summary>
        /// Insert is refused with code ERRO when the parent order is closed; update and delete are
        /// passed straight to the controller.
        /// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestEvent((a_sender) =>
            {
                OrdemServicoObjetoServicoEntity entity = a_sender as OrdemServicoObjetoServicoEntity;
                if (OrdemServicoEstaEncerrada(entity))
                    return new APIResultSet() { Codigo = "ERRO", Mensagem = "Não é permitido alterar itens de OS encerrada." };
                return this.Controller.Insert(entity);

            }, YodaViewAutoSaveRule.Insert);

            base.RegisterRequestEvent((a_sender) =>
            {
                return this.Controller.Update(a_sender as OrdemServicoObjetoServicoEntity);
            }, YodaViewAutoSaveRule.Update);

            base.RegisterRequestEvent((a_sender) =>
            {
                return this.Controller.Delete(a_sender as OrdemServicoObjetoServicoEntity);
            }, YodaViewAutoSaveRule.Delete);
        }

        /// <summary>
        /// Each pushed rule flags its control when the lambda returns true; delete skips all of
        /// them.
        /// </summary>
        public override YodaValidator<OrdemServicoObjetoServicoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            YodaValidator<OrdemServicoObjetoServicoEntity> validator = base.GetValidator(a_autoSaveAction);
            if (a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {

                if (this.TrocaProduto)
                    validator.Push(this.le_produto, x => x.produto_id == null || x.produto_id == Guid.Empty, "O Produto é obrigatório");

                // Example: status Nao with a null or empty note fails; status Sim with no note
                // passes.
                validator.Push(this.me_observacao, x => x.situacao_entregaretirada == SituacaoViagemAtivoBase.Nao && (x.observacao == null || x.observacao == string.Empty), "A observação é obrigatória quando o equipamento não é entregue/ retirado");
                // Reenviar needs a business area that uses partial delivery and, by the next rule,
                // an Entrega order that came from a Pedido.
                validator.Push(cb_viagem_entregue_retirado, x => x.situacao_entregaretirada == SituacaoViagemAtivoBase.Reenviar && !OrdemServico.Negocio.AreaNegocio.usa_entrega_parcial, "Não implementada a opção de reenvio para Tipo de Negócio que não seja parcial");
                validator.Push(cb_viagem_entregue_retirado, x => x.situacao_entregaretirada == SituacaoViagemAtivoBase.Reenviar && !(this.OrdemServico.OrdemServicoCategoria.tipo == OrdemServicoCategoria.Entrega && this.OrdemServico.origem == OrigemOrdemServico.Pedido), "Não implementada a opção de reenvio para OS que não sejam de Entrega do Pedido");
                // These two rules keep the charge flag and freight consistent for Nao and
                // Reenviar. Charging with freight 0 fails, and freight 50 without charging also
                // fails.
                validator.Push(ce_valorfrete, x => (x.situacao_entregaretirada == SituacaoViagemAtivoBase.Nao || x.situacao_entregaretirada == SituacaoViagemAtivoBase.Reenviar) && (x.cobrar_reenvio == true) && (x.valor_frete == 0), "O campo Valor Frete não pode ser zero quando se está cobrando uma viagem perdida");
                validator.Push(ce_valorfrete, x => (x.situacao_entregaretirada == SituacaoViagemAtivoBase.Nao || x.situacao_entregaretirada == SituacaoViagemAtivoBase.Reenviar) && (x.cobrar_reenvio == false) && (x.valor_frete > 0), "O campo Valor Frete possui valor, mas o campo Cobrar viagem perdida não está marcado");


            }

            return validator;
        }


        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            // Wraps le_produto and te_produto; ManageLookup needs this object and fails without
            // it.
            ProdutoLookup = new ProdutoViewLookup(this, le_produto, te_produto);
        }


        public override string GetCaption()
        {
            return "Equipamentos";
        }

        public override void RegisterDetails(OrdemServicoObjetoServicoEntity a_entity)
        {
            base.RegisterDetails(a_entity);
        }

        public override void RegisterDetailsConstraints()
        {
            base.RegisterDetailsConstraints();

        }
        #endregion
        /// <summary>
        /// Runs only under per-product pricing and for a product with a key. It takes the first
        /// offer for the product and asks the delivery price table for the value of that offer's
        /// service catalogue and ItemFrete. The editor is updated only for a value above zero, so
        /// without an offer or with zero the current freight is kept.
        /// </summary>
        private void AtualizaFrete(ProdutoEntity a_entity)
        {
            if (UtilizaTabelaDePrecoPorProduto && !a_entity.KeyIsNull())
            {
                using (Dalnovio.Feature.Negocio.OfertaController ofertaController = new Dalnovio.Feature.Negocio.OfertaController())
                {
                    OfertaEntity oferta = ofertaController.RetriveAll(x => x.produto == a_entity.produto).FirstOrDefault();
                    using (TabelaPrecoDeEntregaItemProdutoController controller = new TabelaPrecoDeEntregaItemProdutoController())
                    {
                        decimal t_valor = oferta == null ? 0 : controller.RetornaValor(oferta.servicocatalogo, ItemFrete);
                        if (t_valor > 0)
                        {

                            ((Control)this.ce_valorfrete).UpdateUI(() => { ce_valorfrete.EditValue = t_valor; });
                        }
                    }
                }
            }

        }

    }
}
