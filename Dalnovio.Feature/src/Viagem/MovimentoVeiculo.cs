/*
 * Shows a window that lists vehicle movements, with buttons and Alt shortcuts that open the entry
 * or exit registration dialog. The constructor first creates the buttons, the header group, the
 * tab control and the movement browser, then places the header and the tab control in a two-row
 * table layout. The browser is set up either as a worker job queued for this form's context or
 * directly through UpdateUI on the tab page. After the registration dialog is called the browser
 * is refreshed, and closing the form unregisters its context and frees the browser.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Dalnovio.Feature.Viagem
{
    public class MovimentoVeiculo : Form, IYodaAsyncable
    {
        /// <summary>
        /// Shared by the setup job, the refresh after each registration and the Free call in
        /// DesregistrarContextos.
        /// </summary>
        private MovimentoVeiculoViewBrowser MovimentoVeiculoViewBrowser { get; set; }
        /// <summary>
        /// Read by CreateComponents to choose between the worker-job setup and the UpdateUI setup;
        /// written only by SetAsync.
        /// </summary>
        protected bool IsAsync { get; set; }
        public SimpleButton btn_entrada { get; set; }
        public SimpleButton btn_saida { get; set; }
        public XtraTabControl tc_movimentoveiculo { get; set; }
        public XtraTabPage tp_movimentoveiculo { get; set; }
        public GroupControl gc_header_menu { get; set; }
        public GroupControl gc_Body { get; set; }

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        private IContainer components = null;

        public MovimentoVeiculo()
        {
            LayoutViewEdit = new TableLayoutControlDesigner(0);
            // Hooked here so the cleanup in DesregistrarContextos runs whenever the form closes.
            this.FormClosing += new FormClosingEventHandler(DesregistrarContextos);
            // KeyPreview lets the form's KeyDown see Alt+S and Alt+E before whichever control has
            // focus, so the shortcuts work anywhere in the window.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(MovimentoVeiculo_KeyDown);
            // CreateComponents must run before GetLayout, which places gc_header_menu and
            // tc_movimentoveiculo; called earlier, those controls would still be null.
            CreateComponents();

            GetLayout();
           
            InitializeComponent();
            // GetLayout's return value is not used; the built layout is taken from LayoutViewEdit
            // and added to the form after InitializeComponent has set the size and title.
            this.Controls.Add(this.LayoutViewEdit.Layout);
        }

        private void DesregistrarContextos(object sender, FormClosingEventArgs e)
        {
            SimpleSingleton<YodaWorkerManager>.GetInstance().UnregisterContext(this);
            this.MovimentoVeiculoViewBrowser.Free();
        }

        private void CreateComponents()
        {
            // The & marks the mnemonic letter of the caption; AbrirTelaRegistroMovimento strips it
            // before comparing the caption with the sign description.
            this.btn_entrada = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select(), "&Entrada");
            this.btn_saida = LayoutControlComponentDesigner.Button().CreateSimpleButton(SimpleSingleton<ResourceImage>.GetInstance().ViewForm().Select(), "&Saída");
            // Evento Click
            this.btn_entrada.Click += new System.EventHandler(AbrirTelaRegistroMovimento);
            // Both buttons share one handler, which tells them apart only by their caption text.
            this.btn_saida.Click += new System.EventHandler(AbrirTelaRegistroMovimento);
            //Tamanho
            this.btn_entrada.Width = 150;
            this.btn_saida.Width = 150;
            this.btn_entrada.Height = 40;
            this.btn_saida.Height = 40;
            this.gc_header_menu = LayoutControlComponentDesigner.GroupControl().Create(40);
            LayoutControlComponentDesigner.GroupControl().AddControl(this.gc_header_menu, this.btn_saida, DockStyle.Left);
            LayoutControlComponentDesigner.GroupControl().AddControl(this.gc_header_menu, this.btn_entrada, DockStyle.Left);
            this.tc_movimentoveiculo = LayoutControlComponentDesigner.TabControl().Create();
            this.tp_movimentoveiculo = LayoutControlComponentDesigner.TabControl().CreateTab(this.tc_movimentoveiculo, "Movimento Veículo");
             
            this.gc_Body = LayoutControlComponentDesigner.GroupControl().Create(40);
            this.MovimentoVeiculoViewBrowser = new MovimentoVeiculoViewBrowser();

            // Both branches run the same five steps in the same order: add the configured layout
            // to the tab page, then call Prepare, RegisterEvents, RegisterWorkers and Init on the
            // browser.
            if (IsAsynchronous())
            {
                // Registers this form as a worker context whose condition always returns true,
                // then queues the setup as a job bound to the tab page, with a progress message
                // that names the browser.
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContext(this, () => true);
                SimpleSingleton<YodaWorkerManager>.GetInstance().RegisterContextAction(new YodaWorkerBuilder(this)
                    .SetControl(this.tp_movimentoveiculo, false)
                    .SetMessage($"Iniciando o browser detail [{MovimentoVeiculoViewBrowser}]")
                    .SetJob(() =>
                   {
                       this.tp_movimentoveiculo.Controls.Add(YodaLayoutViewDesigner.ConfigureLayoutViewBrowserDetail(this.MovimentoVeiculoViewBrowser, YodaViewLayoutMode.Desktop).Layout);
                       this.MovimentoVeiculoViewBrowser.Prepare();
                       this.MovimentoVeiculoViewBrowser.RegisterEvents();
                       this.MovimentoVeiculoViewBrowser.RegisterWorkers();
                       this.MovimentoVeiculoViewBrowser.Init();
                   }).Build());
            }
            else
                tp_movimentoveiculo.UpdateUI(() =>
                {                   
                    this.tp_movimentoveiculo.Controls.Add(YodaLayoutViewDesigner.ConfigureLayoutViewBrowserDetail(this.MovimentoVeiculoViewBrowser, YodaViewLayoutMode.Desktop).Layout);
                    this.MovimentoVeiculoViewBrowser.Prepare();
                    this.MovimentoVeiculoViewBrowser.RegisterEvents();
                    this.MovimentoVeiculoViewBrowser.RegisterWorkers();
                    this.MovimentoVeiculoViewBrowser.Init();
                });
        }
        private void MovimentoVeiculo_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+S and Alt+E call the buttons' handler and pass the matching button as sender, so
            // its caption decides the sign; the event args are null and are not read.
            if (e.Alt && (e.KeyCode == Keys.S))
            {
                AbrirTelaRegistroMovimento(btn_saida, null);
            }
            else if (e.Alt && (e.KeyCode == Keys.E))
            {
                AbrirTelaRegistroMovimento(btn_entrada, null);
            }
            
        }
        private void AbrirTelaRegistroMovimento(object sender, EventArgs e)
        {
            RegistraMovimentoVeiculo form;
            // Example: for btn_saida the caption "&Saída" becomes "Saída", and if that equals the
            // description of Saida the exit sign is used; every other caption, including
            // "Entrada", falls to the entry sign.
            if (((SimpleButton)(sender)).Text.Replace("&", "") == SinalMovimentoVeiculo.Saida.GetEnumDescription())
            {
                form = new RegistraMovimentoVeiculo(SinalMovimentoVeiculo.Saida);
            }
            else
            {
                form = new RegistraMovimentoVeiculo(SinalMovimentoVeiculo.Entrada);
            }
            form.CallForm();
            // The refresh comes after CallForm so that the list can show a movement registered in
            // the dialog.
            this.tc_movimentoveiculo.UpdateUI(() =>
            {
                this.MovimentoVeiculoViewBrowser.Refresh();
            });
        }
        public TableLayoutControlDesigner GetLayout()
        {
            // Two rows: the header menu at a row height of 60, then the tab control that holds the
            // browser.
            this.LayoutViewEdit.AddRows(2);
            this.LayoutViewEdit
                .GetRow()
                .NewItem(this.gc_header_menu, 1, false)
                .SetRowHeight(60)
                .BackToRow()
                .BackToLayoutControl()
                .GetRow()
                .NewItem(this.tc_movimentoveiculo, 1, 12, 3, true)
                .SetWithNoMaxSizeTabControl()
                .BackToRow()
                .BackToLayoutControl()
                .Build();
            return this.LayoutViewEdit;
        }
        public void SetAsync(bool asynchronous)
        {
            IsAsync = asynchronous;
        }
        public bool IsAsynchronous()
        {
            return IsAsync;
        }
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(807, 580);
            this.Name = "MovimentoVeiculo";
            this.ShowIcon = false;
            this.Text = "Movimentos de Veículos";
            this.ResumeLayout(false);
        }
    }

}
