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
    ///     Aba que realiza consulta dos saldo do ativo 
    /// </summary>
    public class SaldoSimplificado : Form, IYodaViewEdit
    {
        /// <summary>
        ///     Representa uma enumeração de quais colunas que estarão presentes presentes no relatório de ativo
        /// </summary>
        private const int c_categoria = 0;
        private const int c_produto = 1;
        private const int c_numerodeeserie = 2;

        protected bool IsAsync { get; set; }

        private SearchLookUpEdit le_estabelecimento { get; set; }

        private SimpleButton btn_aplicar { get; set; }

        public XtraTabControl tc_listagemAtivos { get; set; }

        public XtraTabPage tp_listagemAtivos { get; set; }

        public GroupControl gc_header_menu { get; set; }

        public GroupControl gc_Body { get; set; }

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private SaldoDisponivelViewBrowser saldoDisponivelViewBrowser { get; set; }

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
        public SaldoSimplificado()
        {

            IsAsync = false;

            LayoutViewEdit = new TableLayoutControlDesigner(0, true);

            //Evento de ciclo de vida do formulário que irá limpar os contextos registrados e destruir os browsers pais
            this.FormClosing += DesregistrarContextos;

            CreateComponents();
            GetLayout();

            InitializeComponent();

            this.Text = "Saldo Disponível";
            this.Controls.Add(LayoutViewEdit.Layout);
        }
        #endregion

        #region Funções da Interface
        /// <summary>
        ///     Método generico para criação dos componentes da aba de SaldoSimplificado
        /// </summary>
        private void CreateComponents()
        {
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

            btn_aplicar = LayoutControlComponentDesigner.Button()
                                .CreateSimpleButton("Aplicar", EventAplicar_OnClick);

            tc_listagemAtivos = LayoutControlComponentDesigner.TabControl().Create();

            tp_listagemAtivos = LayoutControlComponentDesigner.TabControl().CreateTab(tc_listagemAtivos, "Ativos");
        }

        /// <summary>
        ///  Cria o layout que será exibido na aba
        /// </summary>
        /// <returns>Retorna o layout para a aba montar a tela</returns>
        public TableLayoutControlDesigner GetLayout()
        {
            LayoutViewEdit
            .AddRows(2)
                .GetRow()
                .NewItem(le_estabelecimento, 1, 4)
                .SetItemText("Estabelecimento")
                .BackToRow()
                .NewItem(btn_aplicar, 5, 2)
                .BackToRow()

            .BackToLayoutControl()
                .GetRow()
                .NewItem(tc_listagemAtivos, 1, 12, 3, true)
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

            if (EstabelecimentoLookup.GetCurrent() != null){
                RetornaBrowser();
            }
            else
            {
                GUI.AlertMessage("Selecione o estabelecimento para prosseguir.");
            }

        }

        /// <summary>
        /// Método que configura e instancia o browser que será exibido na tela.
        /// </summary>
        private void RetornaBrowser()
        {

            if (saldoDisponivelViewBrowser != null)
            {
                DesregistrarContextos(null, null);

                if (IsAsynchronous())
                    YodaWorkerManager.GetInstance().RegisterContext(this, () => true);


            }

            SaldoDisponivelEntity e = new SaldoDisponivelEntity();

            saldoDisponivelViewBrowser = new SaldoDisponivelViewBrowser();

            saldoDisponivelViewBrowser.PushParameter("PARAM1", ((EstabelecimentoEntity)EstabelecimentoLookup.GetCurrent()).estabelecimento.ToString().ToQuotedStr());


            if (IsAsynchronous())
                YodaWorkerManager
                    .GetInstance()
                    .RegisterContextAction(
                        new YodaWorkerBuilder(this)
                            .SetControl(this.tp_listagemAtivos, false)
                            .SetMessage(string.Format("Iniciando o browser detail [{0}]", saldoDisponivelViewBrowser))
                            .SetJob(() => {
                                tp_listagemAtivos.Controls.Add(YodaLayoutViewDesigner.ConfigureLayoutViewBrowserDetail(saldoDisponivelViewBrowser).Layout);

                                saldoDisponivelViewBrowser.Prepare();
                                saldoDisponivelViewBrowser.RegisterEvents();
                                saldoDisponivelViewBrowser.RegisterWorkers();
                                saldoDisponivelViewBrowser.Init();
                            })
                        .Build()
                     );
            else
                tp_listagemAtivos.UpdateUI(() => {
                    tp_listagemAtivos.Controls.Add(YodaLayoutViewDesigner.ConfigureLayoutViewBrowserDetail(saldoDisponivelViewBrowser).Layout);

                    saldoDisponivelViewBrowser.Prepare();
                    saldoDisponivelViewBrowser.RegisterEvents();
                    saldoDisponivelViewBrowser.RegisterWorkers();
                    saldoDisponivelViewBrowser.Init();
                });
        }

        private void DesregistrarContextos(object sender, FormClosingEventArgs e)
        {

            YodaWorkerManager.GetInstance().UnregisterContext(this);


            //Destrói os filhos
            if (saldoDisponivelViewBrowser != null)
            {
                saldoDisponivelViewBrowser.Free();

                tp_listagemAtivos.Controls.Clear();
            }

        }

        public void SetAsync(bool a_async)
        {
            IsAsync = a_async;
        }

        public void SetCurrent<Entity>(Entity a_entity) where Entity : YodaEntity, new()
        {
        }

        public void SetModal(bool a_modal)
        {
        }

        public void NotifyCurrent()
        {
        }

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

        public string GetCaption()
        {
            return null;
        }

        public virtual int GetHeight()
        {
            return 800;
        }

        public bool IsAsynchronous()
        {
            return IsAsync;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(841, 431);
            this.Name = "SaldoSimplificado";
            this.ShowIcon = false;
            this.Text = "RelatorioOperacionalAtivos";
            this.ResumeLayout(false);
        }
    }
}
