/*
 * Form with a grouping radio group and an Aplicar button that opens an asset report inside a tab
 * page. When Aplicar is clicked, the selected index picks one of three browsers. The browser's
 * layout is added to the tab, and then the browser runs Prepare, RegisterEvents, RegisterWorkers
 * and Init. This happens either as a YodaWorkerManager job (async) or through UpdateUI. The form
 * itself is the worker context: it is unregistered, and any browser is freed, when the form closes
 * or before a new browser replaces the old one.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    ///     Aba que realiza consulta dos ativos com base em alguns parâmetros carregados da lookup
    /// </summary>
    public class RelatorioOperacionalAtivos : Form, IYodaViewEdit
    {
        /// <summary>
        ///     Representa uma enumeração de quais colunas que estarão presentes presentes no relatório de ativo
        /// </summary>
        private const int c_categoria = 0;
        /// <summary>
        /// These values match the cases in RetornaBrowser: 0 category, 1 product, 2 serial number.
        /// </summary>
        private const int c_produto = 1;
        private const int c_numerodeeserie = 2;

        /// <summary>
        /// Selects the worker-manager path or the direct UpdateUI path in RetornaBrowser; it is
        /// read only through IsAsynchronous.
        /// </summary>
        protected bool IsAsync { get; set; }

        private SearchLookUpEdit le_estabelecimento { get; set; }

        private ComboBoxEdit cb_situacao { get; set; }

        private RadioGroup rd_agrupador { get; set; }

        private DevExpress.XtraEditors.Controls.RadioGroupItem rdi_estabelecimento { get; set; }

        private DevExpress.XtraEditors.Controls.RadioGroupItem rdi_categoria { get; set; }

        private DevExpress.XtraEditors.Controls.RadioGroupItem rdi_produto { get; set; }

        private DevExpress.XtraEditors.Controls.RadioGroupItem rdi_numerodeserie { get; set; }

        private SimpleButton btn_aplicar { get; set; }

        public XtraTabControl tc_movimentoveiculo { get; set; }

        public XtraTabPage tp_movimentoveiculo { get; set; }

        public GroupControl gc_header_menu { get; set; }

        public GroupControl gc_Body { get; set; }

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        /// <summary>
        /// Null until the first valid Aplicar; after that it holds the latest browser built by
        /// RetornaBrowser.
        /// </summary>
        private IYodaViewBrowser browserGenerico { get; set; }

        private EstabelecimentoViewLookup EstabelecimentoLookup { get; set; }

        public Observer Watcher
        {
            get
            {
                return null;
            }
        }

        private IContainer components = null;

        #region Construtores
        /// <summary>
        /// The steps run in a fixed order. IsAsync is set first, so the registration in
        /// CreateComponents is skipped during construction. Components must exist before GetLayout
        /// places them. InitializeComponent sets Text to the class name, so the caption is assigned
        /// afterwards.
        /// </summary>
        public RelatorioOperacionalAtivos()
        {

            IsAsync = false;

            LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            //Evento de ciclo de vida do formulário que irá limpar os contextos registrados e destruir os browsers pais
            this.FormClosing += DesregistrarContextos;

            CreateComponents();
            GetLayout();

            InitializeComponent();

            this.Text = "Listagem de Ativos";
            this.Controls.Add(LayoutViewEdit.Layout);
        }
        #endregion

        #region Funções da Interface
        /// <summary>
        ///     Método generico para criação dos componentes da aba de RelatorioOperacional
        /// </summary>
        private void CreateComponents()
        {
            // During construction IsAsync is still false, so this only registers when
            // CreateComponents runs after SetAsync(true).
            if (IsAsynchronous())
                YodaWorkerManager.GetInstance().RegisterContext(this, () => true);

            le_estabelecimento = LayoutControlComponentDesigner.LookUpEdit()
                                    .CreateSearchLookUpEdit();

            //Lookup é criado com o apontamento para os eventos da superclasse pai
            EstabelecimentoLookup = new EstabelecimentoViewLookup(this, le_estabelecimento, null);

            YodaExtensionControl.UpdateUI(le_estabelecimento, () =>
            {
                EstabelecimentoLookup.Init();
            });

            cb_situacao = LayoutControlComponentDesigner.ComboBox().Create<SituacaoAtivo>(false,true);

            rd_agrupador = LayoutControlComponentDesigner.RadioGroup().Create(4);

            rdi_estabelecimento = LayoutControlComponentDesigner.RadioGroupItem().Create("Estabelecimento");

            rdi_categoria = LayoutControlComponentDesigner.RadioGroupItem().Create("Categoria");

            rdi_produto = LayoutControlComponentDesigner.RadioGroupItem().Create("Produto");

            rdi_numerodeserie = LayoutControlComponentDesigner.RadioGroupItem().Create("Número de Série");

            // The items are added in this order, which fixes the indexes RetornaBrowser switches
            // on: 0 Categoria, 1 Produto, 2 Número de Série.
            LayoutControlComponentDesigner
            .RadioGroup()
                .AddControl(rd_agrupador, rdi_categoria)
                .AddControl(rd_agrupador, rdi_produto)
                .AddControl(rd_agrupador, rdi_numerodeserie);


            btn_aplicar = LayoutControlComponentDesigner.Button()
                                .CreateSimpleButton("Aplicar", EventAplicar_OnClick);

            tc_movimentoveiculo = LayoutControlComponentDesigner.TabControl().Create();

            tp_movimentoveiculo = LayoutControlComponentDesigner.TabControl().CreateTab(tc_movimentoveiculo, "Relatório");
        }

        /// <summary>
        ///  Cria o layout que será exibido na aba
        /// </summary>
        /// <returns>Retorna o layout para a aba montar a tela</returns>
        public TableLayoutControlDesigner GetLayout()
        {
            // The first row holds the Agrupador radio group and the Aplicar button; the second
            // holds the report tab control. The same designer is returned, and the constructor
            // adds its Layout to the form.
            LayoutViewEdit
                .AddRows(2)

                .GetRow()
                    .NewItem(rd_agrupador, 1, 4)
                    .SetItemText("Agrupador")
                .BackToRow()
                    .NewItem(btn_aplicar, 5, 2)
                .BackToRow()

                .BackToLayoutControl()
                .GetRow()
                .NewItem(tc_movimentoveiculo, 1, 12, 3, true)                
                .SetWithNoMaxSizeTabControl()
                .BackToRow()
                .BackToLayoutControl()

                .Build();
            return LayoutViewEdit;
        }

        /// <summary>
        ///     Configura e cria a lookup de estabelecimento
        /// </summary>
        public void ConfigureLookups()
        {
            EstabelecimentoLookup = new EstabelecimentoViewLookup(this, le_estabelecimento, null);
        }

        /// <summary>
        ///     Na chamada da ação do evento, chama o método que instancia e retorna o browser.
        /// </summary>
        private void EventAplicar_OnClick(object Sender, EventArgs e)
        {
            RetornaBrowser();

        }

        /// <summary>
        /// Método que configura e instancia o browser que será exibido na tela.
        /// 
        /// De acordo com opção preenche o nome do browser com o nome da classe desejada.
        /// </summary>
        private void RetornaBrowser()
        {
            // With no item chosen the index is negative, so Aplicar does nothing and any existing
            // browser stays in place.
            if (rd_agrupador.SelectedIndex < 0)
                return;

            // On a second Aplicar, for example index 1 after index 0, the old browser is freed and
            // the tab cleared before the new one is built. In async mode the context is registered
            // again, because DesregistrarContextos removed it.
            if (browserGenerico != null)
            {
                DesregistrarContextos(null, null);

                if (IsAsynchronous())
                    YodaWorkerManager.GetInstance().RegisterContext(this, () => true);


            }

            // Only indexes 0 to 2 exist in the group; any other value would leave browserGenerico
            // as it was.
            switch (rd_agrupador.SelectedIndex)
            {
                case 0:
                    browserGenerico = new AtivoViewCategoriaBrowser();
                    break;
                case 1:
                    browserGenerico = new AtivoProdutoViewBrowser();
                    break;
                case 2:
                    browserGenerico = new AtivoPorNumeroSerieViewBrowser();
                    break;
            }


            // Async path: the job is queued with tp_movimentoveiculo as its control, and the
            // message shows the browser through its ToString.
            if (IsAsynchronous())
                YodaWorkerManager
                    .GetInstance()
                    .RegisterContextAction(
                        new YodaWorkerBuilder(this)
                            .SetControl(this.tp_movimentoveiculo, false)
                            .SetMessage(string.Format("Iniciando o browser detail [{0}]", browserGenerico))
                            .SetJob(() => {
                                // Both branches add the layout first and then call Prepare,
                                // RegisterEvents, RegisterWorkers and Init in the same order. A
                                // change to one branch should be mirrored in the other.
                                tp_movimentoveiculo.Controls.Add(YodaLayoutViewDesigner.ConfigureLayoutViewBrowserDetail(browserGenerico).Layout);

                                browserGenerico.Prepare();
                                browserGenerico.RegisterEvents();
                                browserGenerico.RegisterWorkers();
                                browserGenerico.Init();
                            })
                        .Build()
                     );
            else
                tp_movimentoveiculo.UpdateUI(() => {
                    tp_movimentoveiculo.Controls.Add(YodaLayoutViewDesigner.ConfigureLayoutViewBrowserDetail(browserGenerico).Layout);

                    browserGenerico.Prepare();
                    browserGenerico.RegisterEvents();
                    browserGenerico.RegisterWorkers();
                    browserGenerico.Init();
                });
        }

        /// <summary>
        /// Serves as the FormClosing handler and is also called directly with null arguments, which
        /// it ignores. It unregisters the form's context whether or not it was registered.
        /// </summary>
        private void DesregistrarContextos(object sender, FormClosingEventArgs e)
        {

            YodaWorkerManager.GetInstance().UnregisterContext(this);


            //Destrói os filhos
            if (browserGenerico != null)
            {
                browserGenerico.Free();

                tp_movimentoveiculo.Controls.Clear();
            }

        }

        /// <summary>
        /// Affects only later calls to IsAsynchronous, such as the next Aplicar; the constructor
        /// has already run with false.
        /// </summary>
        public void SetAsync(bool a_async)
        {
            IsAsync = a_async;
        }

        /// <summary>
        /// These interface members have no behaviour in this form.
        /// </summary>
        public void SetCurrent<Entity>(Entity a_entity) where Entity : YodaEntity, new()
        {
        }

        public void SetModal(bool a_modal)
        {
        }

        public void NotifyCurrent()
        {
        }

        /// <summary>
        /// Returns the form itself, the same object passed to RegisterContext and
        /// UnregisterContext.
        /// </summary>
        public object GetContext()
        {
            return this;
        }

        public IYodaLayoutView GetLayoutView()
        {
            return null;
        }

        public void RegisterEvents()
        {
        }

        public void RegisterWorkers()
        {
        }

        public void Prepare()
        {
        }

        public void Init()
        {
        }

        public void Free()
        {
        }

        /// <summary>
        /// Returns null even though the form's Text is set in the constructor.
        /// </summary>
        public string GetCaption()
        {
            return null;
        }

        /// <summary>
        /// Virtual, so a subclass can replace the fixed height of 800.
        /// </summary>
        public virtual int GetHeight()
        {
            return 800;
        }

        public bool IsAsynchronous()
        {
            return IsAsync;
        }
        #endregion

        /// <summary>
        /// components is never assigned in this class, so only base.Dispose does any work here.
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
        /// The Text set here is overwritten by the constructor right after this call.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(841, 431);
            this.Name = "RelatorioOperacionalAtivos";
            this.Text = "RelatorioOperacionalAtivos";
            this.ResumeLayout(false);
        }
    }
}
