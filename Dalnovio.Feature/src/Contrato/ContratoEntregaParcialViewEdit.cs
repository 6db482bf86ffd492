/*
 * Shows a partial-delivery contract record: it builds header fields (mostly disabled) and a tab
 * control of detail grids, lays them out, and binds them to the current
 * ContratoEntregaParcialEntity through the Yoda base class. The overrides depend on each other:
 * CreateComponents makes the controls that GetLayout, ConfigureLookups and RegisterDetails then
 * place, wrap or attach, and Bind uses the lookup objects ConfigureLookups creates. Each time the
 * current record changes, OnChangedCurrent reconfigures the item grids and ExibeControles reads
 * the contract's business record to decide which tabs and patient fields are visible. The detail
 * grids are filtered to the current contract through the constraints pushed in
 * RegisterDetailsConstraints.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.CoreApplication;

using Dalnovio.Feature.Participante;
using Dalnovio.Feature.EntidadeEmpresarial;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.PessoaFisica;

namespace Dalnovio.Feature.Contrato
{
    public class ContratoEntregaParcialViewEdit : YodaViewEdit<ContratoEntregaParcialEntity>
    {
        /// <summary>
        /// Set only in the constructor and returned by GetController, so the base class always
        /// works through this one instance.
        /// </summary>
        private ContratoEntregaParcialController Controller { get; set; }
        //Dados Gerais
        private TableLayoutControlDesigner LayoutViewEdit_processamentoContrato { get; set; }

        /// <summary>
        /// Null until ConfigureLookups builds them, each joining a SearchLookUpEdit with the
        /// TextEdit beside it; Bind reads them, so it needs them built first.
        /// </summary>
        private EstabelecimentoSimpleViewLookup EstabelecimentoLookup { get; set; }
        private ClienteSimpleViewLookup ClienteLookup { get; set; }
        private PessoaFisicaSimpleViewLookup PacienteLookup { get; set; }

        private DateEdit de_data { get; set; }
        private TextEdit te_codigo { get; set; }
        private TextEdit te_descricao { get; set; }
        private SearchLookUpEdit le_cliente { get; set; }
        private TextEdit te_cliente { get; set; }
        private SearchLookUpEdit le_paciente { get; set; }
        private TextEdit te_paciente { get; set; }
        private SearchLookUpEdit le_estabelecimento { get; set; }
        private TextEdit te_estabelecimento { get; set; }
        private TextEdit te_tiponegocio { get; set; }
        private TextEdit te_pedido { get; set; }


        //TAB CONTROL
        private XtraTabControl tc_detalhe { get; set; }
        private XtraTabPage tp_detalhe_itemcontrato { get; set; }
        private XtraTabPage tp_detalhe_itemcontrato_naorecorrente { get; set; }
        private XtraTabPage tp_detalhe_faturalocacao { get; set; }
        private XtraTabPage tp_detalhe_ordemservico { get; set; }
        private XtraTabPage tp_detalhe_ocorrenciacontrato { get; set; }
        private XtraTabPage tp_detalhe_docs { get; set; }
        private XtraTabPage tp_itens_pedidos { get; set; }

        private XtraTabPage tp_aditivos { get; set; }
        private XtraTabPage tp_anexos { get; set; }
        private XtraTabPage tp_envios { get; set; }
        private XtraTabPage tp_controle { get; set; }

        private XtraTabPage tp_emails { get; set; }
        //visoes de interesse
        private ItemContratoViewBrowserEditDetail ItemContratoViewDetail { get; set; }
        /// <summary>
        /// These browsers, with ItemContratoViewDetail above, are created in the constructor,
        /// attached to tab pages in RegisterDetails and restricted to the current contract in
        /// RegisterDetailsConstraints.
        /// </summary>
        private ItemContratoNaoRecorrenteViewBrowserEditDetail ItemContratoNaoRecorrenteViewBrowserEditDetail { get; set; }
        private OrdemServicoViewBrowserEditDetail OrdemServicoViewDetail { get; set; }
        private ContratoProdutoControleViewBrowserEditDetail ControleViewDetail { get; set; }

        //Resumo
        private XtraTabPage tp_geral_resumo_pos { get; set; }
        private TableLayoutControlDesigner LayoutGeralResumo_Pos { get; set; }
        private GridControl grid_resumo { get; set; }
        private GridView view_resumo { get; set; }
        private GridColumn documentogerado { get; set; }
        private GridColumn numero { get; set; }
        private GridColumn situacao { get; set; }
        private GridColumn acoes { get; set; }
        
        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="ContratoEntregaParcialViewEdit"/>.
        /// </summary>
        public ContratoEntregaParcialViewEdit() : base()
        {
            // The detail browsers are built here so that RegisterDetails,
            // RegisterDetailsConstraints and OnChangedCurrent have instances to pass on; without
            // this they would hand null to the base class.
            this.Controller = new ContratoEntregaParcialController();
            this.ItemContratoViewDetail = new ItemContratoViewBrowserEditDetail();
            this.ItemContratoNaoRecorrenteViewBrowserEditDetail = new ItemContratoNaoRecorrenteViewBrowserEditDetail();
            this.OrdemServicoViewDetail = new OrdemServicoViewBrowserEditDetail();
            this.ControleViewDetail = new ContratoProdutoControleViewBrowserEditDetail();
        }
        /// <summary>
        /// Função que retorna o Controller atual de requisição de dados dos contratos de entregas parciais.
        /// </summary>
        /// <returns></returns>
        public override YodaController<ContratoEntregaParcialEntity> GetController()
        {
            return this.Controller;
        }
        /// <summary>
        /// Função responsavel por setar os campos e o label que essa entidade utiliza.
        /// </summary>
        public override void CreateComponents()
        {
            // Base parts such as LayoutView have to be created before their save button can be
            // hidden.
            base.CreateComponents();

            this.LayoutView.sb_save.Visible = false;

            this.te_codigo = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_tiponegocio = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_pedido = LayoutControlComponentDesigner.TextEdit().Create(false);
            this.te_descricao = LayoutControlComponentDesigner.TextEdit().Create(false);
            // The placeholder "<Automático>" appears while the bound code is null.
            LayoutControlComponentDesigner.TextEdit().ConfigureEditNullText(this.te_codigo, "<Automático>");

            this.de_data = LayoutControlComponentDesigner.DateEdit().Create(true);
            this.de_data.Enabled = false; //Regra de preenchimento automático

            // Each of the three lookups is created disabled and paired with a TextEdit; these
            // pairs must exist before ConfigureLookups runs.
            this.le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_cliente.Enabled = false;
            this.te_cliente = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_paciente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_paciente.Enabled = false;
            this.te_paciente = LayoutControlComponentDesigner.TextEdit().Create(false);

            this.le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
            this.le_estabelecimento.Enabled = false;
            this.te_estabelecimento = LayoutControlComponentDesigner.TextEdit().Create(false);

            //TAB CONTROL
            this.tc_detalhe = LayoutControlComponentDesigner.TabControl().Create();

            //TAB CONTROL PAGINA 1
            this.tp_detalhe_itemcontrato = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Item Contrato");
            // ExibeControles finds pages by Name, not by caption, and this page and the next both
            // have the caption "Item Contrato". If a Name here changes, FirstOrDefault there
            // returns null and setting PageVisible throws.
            this.tp_detalhe_itemcontrato.Name = "ItemContrato";

            this.tp_detalhe_itemcontrato_naorecorrente = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Item Contrato");
            this.tp_detalhe_itemcontrato_naorecorrente.Name = "ItemContrato_NaoRecorrente";

            this.tp_itens_pedidos = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Itens Solicitados");
            this.tp_itens_pedidos.Name = "ItensPorCategoria";

            this.tp_detalhe_ordemservico = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Ordens Serviços");
            this.tp_detalhe_ordemservico.Name = "OrdemServico";

            this.tp_controle = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_detalhe, "Controle");
            this.tp_controle.Name = "Controle";

            ConfigLabelController configuracao = new ConfigLabelController();

            string labelNovoAditivo = "Nova Entrega";

            string parametro = configuracao.RetornaValorLabel("aditivo_nova_entrega");
            if (parametro != "") labelNovoAditivo = parametro;

            parametro = configuracao.RetornaValorLabel("retorno_encerramento");
            if (parametro != "") labelNovoAditivo = parametro;
        }
        /// <summary>
        /// Função responsar por definir em que linha e em que coluna os campos da tela serão distribuidos.
        /// </summary>
        /// <returns></returns>
        public override TableLayoutControlDesigner GetLayout()
        {
            //PAGINA DADOS GERAIS

            this.LayoutViewEdit.AddRows(6);
            // Builds five rows with the fluent designer: BackToRow returns to the current row for
            // the next item, and BackToLayoutControl returns to the grid for the next GetRow. The
            // two numbers after each control read as start column and width. For example, 1,4 then
            // 5,4 then 9,4 fill columns 1 to 12 without overlap; a lookup at 1,4 with its text at
            // 5,8 spans the same twelve columns, and the tab control takes the whole last row.
            this.LayoutViewEdit
                .GetRow().
                    NewItem(this.te_codigo, 1, 4).SetItemText("Número").BackToRow().
                    NewItem(this.te_tiponegocio, 5, 4).SetItemText("Tipo de Negócio").BackToRow().
                    NewItem(this.te_pedido, 9, 4).SetItemText("Pedido").BackToRow().
                BackToLayoutControl().GetRow().
                NewItem(this.le_estabelecimento, 1, 4).SetItemText("Estabelecimento").BackToRow().
                NewItem(this.te_estabelecimento, 5, 4).BackToRow().
                NewItem(this.de_data, 9, 4).SetItemText("Data Inicial").BackToRow().
                BackToLayoutControl().GetRow().
                    NewItem(this.le_cliente, 1, 4).SetItemText("Responsável Financeiro").BackToRow().
                    NewItem(this.te_cliente, 5, 8).BackToRow().
                BackToLayoutControl().GetRow().
                    NewItem(this.le_paciente, 1, 4).SetItemText("Paciente").BackToRow().
                    NewItem(this.te_paciente, 5, 8).BackToRow().
                BackToLayoutControl().GetRow()
                    .NewItem(this.tc_detalhe, 1, 12).SetItemText("", false).BackToRow()
                .BackToLayoutControl()
                .Build();

            return this.LayoutViewEdit;
        }

        /// <summary>
        /// Função responsável por exibir ou ocultar as abas de itens e de controle e os campos de paciente conforme a área de negócio do pedido do contrato
        /// </summary>
        /// <returns></returns>
        public void ExibeControles(ContratoEntregaParcialEntity contrato)
        {
            // Finds the business record whose documento equals the contract's pedido_id and reads
            // its AreaNegocio flags; the lines below dereference both without a null check.
            NegocioEntity am = new NegocioController().RetriveOne(x => x.documento == contrato.pedido_id);
            // When informa_familia is true, both item-contract tabs are hidden and only
            // "ItensPorCategoria" shows. Otherwise that tab is hidden and exactly one item tab
            // shows. A null or false gerar_itens_nao_recorrentes gives false from
            // GetValueOrDefault, so "ItemContrato" is visible and the non-recurrent tab hidden;
            // true swaps them.
            if(am.AreaNegocio.informa_familia)
            {
                this.tc_detalhe.TabPages.Where(x => x.Name == "ItemContrato").FirstOrDefault().PageVisible = false;
                this.tc_detalhe.TabPages.Where(x => x.Name == "ItemContrato_NaoRecorrente").FirstOrDefault().PageVisible = false;
                this.tc_detalhe.TabPages.Where(x => x.Name == "ItensPorCategoria").FirstOrDefault().PageVisible = true;
            }
            else
            {   this.tc_detalhe.TabPages.Where(x => x.Name == "ItemContrato_NaoRecorrente").FirstOrDefault().PageVisible = am.AreaNegocio.gerar_itens_nao_recorrentes.GetValueOrDefault();
                this.tc_detalhe.TabPages.Where(x => x.Name == "ItemContrato").FirstOrDefault().PageVisible = !am.AreaNegocio.gerar_itens_nao_recorrentes.GetValueOrDefault();
                this.tc_detalhe.TabPages.Where(x => x.Name == "ItensPorCategoria").FirstOrDefault().PageVisible = false;
            }
            // Outside the branch, so the Controle tab follows usa_entrega_parcial whatever
            // informa_familia is.
            this.tc_detalhe.TabPages.Where(x => x.Name == "Controle").FirstOrDefault().PageVisible = am.AreaNegocio.usa_entrega_parcial;
            // Patient fields are shown when utilizapaciente is true and hidden when it is false.
            LayoutViewEdit.ShowHideControl(this.le_paciente, !am.AreaNegocio.utilizapaciente);
            LayoutViewEdit.ShowHideControl(this.te_paciente, !am.AreaNegocio.utilizapaciente);
        }

        public override void Bind(ContratoEntregaParcialEntity a_entity)
        {
            base.Bind(a_entity);

            // Property names are plain strings, which the compiler does not check against the
            // entity.
            this.BindTo(this.te_codigo, "codigo");
            this.BindTo(this.te_tiponegocio, "tiponegocio");
            this.BindTo(this.te_pedido, "pedido");

            this.BindTo(this.de_data, "datainicial");

            // These lookup objects come from ConfigureLookups; if it has not run yet, null is
            // passed here.
            this.BindTo(this.ClienteLookup,"Cliente");
            this.BindTo(this.EstabelecimentoLookup,"Estabelecimento");
            this.BindTo(this.PacienteLookup,"Paciente");
        }
        /// <summary>
        /// Função que ira configurar as lookup e seus cammpos que irão buscar outras entidades.
        /// </summary>
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();

            // Each lookup receives this screen and the controls made in CreateComponents, so this
            // method has to run after that one.
            this.EstabelecimentoLookup = new EstabelecimentoSimpleViewLookup(this, this.le_estabelecimento, this.te_estabelecimento);
            this.ClienteLookup = new ClienteSimpleViewLookup(this, this.le_cliente, this.te_cliente);
            this.PacienteLookup = new PessoaFisicaSimpleViewLookup(this, this.le_paciente, this.te_paciente);
        }
        /// <summary>
        /// Função que registra as telas que estão presentes na parte de itens da tela.
        /// </summary>
        /// <param name="a_entity"></param>
        public override void RegisterDetails(ContratoEntregaParcialEntity a_entity)
        {
            base.RegisterDetails(a_entity);

            // Each browser is attached to the tab page whose visibility ExibeControles later
            // switches.
            this.RegisterDetail(this.tp_detalhe_itemcontrato_naorecorrente, this.ItemContratoNaoRecorrenteViewBrowserEditDetail);
            this.RegisterDetail(this.tp_detalhe_itemcontrato, this.ItemContratoViewDetail);
            this.RegisterDetail(this.tp_detalhe_ordemservico, this.OrdemServicoViewDetail);
            this.RegisterDetail(this.tp_controle, this.ControleViewDetail);
        }

        public override void OnChangedCurrent(ContratoEntregaParcialEntity entity)
        {
            base.OnChangedCurrent(entity);

            // Both item browsers are configured with the new record even though ExibeControles
            // then shows at most one of their tabs, so whichever one becomes visible already holds
            // the current data.
            new List<IItemContratoBrowserDetail> { this.ItemContratoViewDetail, this.ItemContratoNaoRecorrenteViewBrowserEditDetail }.ForEach(
                browser => browser.Configure(entity, true)
            );
            // Visibility is recomputed for every record because it depends on that record's
            // pedido_id.
            this.ExibeControles(entity);
        }

        public override void RegisterDetailsConstraints()
        {

            base.RegisterDetailsConstraints();

            // The instance only feeds nameof, which yields the string "contrato" at compile time;
            // the object is constructed but never read.
            var itemContrato = new ItemContratoEntity();
            // The value is passed as a function, so the current record's contrato is read from
            // GetCurrent whenever the function is called rather than fixed here. Each detail is
            // limited to rows whose contrato matches it.
            this.ItemContratoViewDetail.PushConstraint(nameof(itemContrato.contrato), () => this.GetCurrent().contrato, true);
            this.ItemContratoNaoRecorrenteViewBrowserEditDetail.PushConstraint(nameof(itemContrato.contrato), () => this.GetCurrent().contrato, true);

            var ordemservico = new OrdemServicoEntity();
            this.OrdemServicoViewDetail.PushConstraint(nameof(ordemservico.contrato), () => this.GetCurrent().contrato, true);

            var controle = new ContratoProdutoControleEntity();
            // Unlike the three constraints above, this one passes false as the third argument.
            this.ControleViewDetail.PushConstraint(nameof(controle.contrato), () => this.GetCurrent().contrato, false);
        }

        public override string GetCaption()
        {
            return "Contratos de Entregas Parciais";
        }
    }
}
