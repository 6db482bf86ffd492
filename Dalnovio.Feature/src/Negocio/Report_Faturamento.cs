/*
 * Builds a dialog that collects a month, a year, a client category and an output folder, then
 * hands billing-report generation to a separate executable. The constructor first checks the
 * user's permission; when it is refused, the constructor returns early, leaving GeradoComSucesso
 * false and no controls built. Otherwise it creates the editors, fills the category lookup from
 * the repository and places everything through GetLayout. Clicking Confirmar runs Validacao, which
 * also stores the single print layout id in layout. The clients of the chosen category are then
 * joined into one argument, and ExecutarShellFaturamento starts the process with quoted arguments
 * before the form closes.
 */
using DevExpress.XtraEditors;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Feature.Participante;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// The form acts as its own IYodaViewEdit, so it can be passed as the context to
    /// ClienteViewLookup and to the worker manager.
    /// </summary>
    public class Report_Faturamento : Form, IYodaViewEdit
    {
        #region Propriedades
        private ClienteViewLookup ClienteLookup { get; set; }

        /// <summary>
        /// Created on first use by RetornaListaDeClientesPelaCategoria and reused on later clicks.
        /// </summary>
        private ClienteController ClienteController { get; set; }

        private List<AreaNegocioEntity> list_tiponegocio;
        private List<CategoriaAreaNegocioEntity> list_categoria;
        /// <summary>
        /// Refilled on each Confirmar click with the clients of the selected category.
        /// </summary>
        private List<ClienteSimpleEntity> lista_clientes;
        /// <summary>
        /// Report layout id copied from the validated print layout at the end of Validacao and
        /// written into the process arguments, so it is only meaningful after Validacao returns
        /// true.
        /// </summary>
        private int layout;
        /// <summary>
        /// Set in the constructor from the permission check, not from report generation; false
        /// means the constructor returned before building any control.
        /// </summary>
        public bool GeradoComSucesso;
        #endregion

        #region Métodos sobre interfaces

        /// <summary>
        /// Defaults to false and changes only through SetAsync.
        /// </summary>
        private bool IsAsync { get; set; }

        protected TableLayoutControlDesigner LayoutViewEdit { get; set; }

        /// <summary>
        /// Becomes true when the handler given to CreateSimpleButton runs on Confirmar; besides the
        /// constructor's false, that is its only assignment.
        /// </summary>
        public bool exportar { get; private set; }

        private SimpleButton btn_gerar { get; set; }

        private ComboBoxEdit cb_mes { get; set; }

        private SpinEdit se_ano { get; set; }

        private ButtonEdit be_path { get; set; }

        private ComboBoxEdit cb_tiponegocio { get; set; }

        private SearchLookUpEdit le_categoriaareanegocio { get; set; }

        private SearchLookUpEdit le_cliente { get; set; }


        public Observer Watcher
        {
            get
            {
                return null;
            }
        }

        #region Eventos        
        /// <summary>
        /// Runs on Confirmar. The category is read only after Validacao succeeds, because Validacao
        /// rejects a null category and ToString would otherwise throw on null.
        /// </summary>
        private void EventGerarOnClick(object Sender, EventArgs e)
        {

            if (Validacao())
            {
                string categoria = le_categoriaareanegocio.EditValue.ToString();
                string clienteSeparadoPorVirgula = String.Empty;
                // The client list comes from the selected category code through the controller.
                lista_clientes = RetornaListaDeClientesPelaCategoria(categoria);

                // With no clients the method returns without closing, so the user can choose
                // another category.
                if (!(lista_clientes.Count > 0))
                {
                    GUI.AlertMessage("Não existem clientes com a Classe especificada");
                    return;
                }

                // Builds comma-separated id=name pairs, with spaces in each name turned into
                // underscores. For example, clients 5 "Loja A" and 7 "B" give 5=Loja_A,7=B; the
                // comma is added before every pair except the first.
                foreach (var cliente in lista_clientes)
                {

                    var nomeFantasia = cliente.nomefantasia.Replace(" ", "_");
                    clienteSeparadoPorVirgula += (clienteSeparadoPorVirgula == String.Empty) ? String.Empty : ",";
                    clienteSeparadoPorVirgula += cliente.id.ToString() + "=" + nomeFantasia;

                }

                ExecutarShellFaturamento(clienteSeparadoPorVirgula);
                // The form closes right after the process is started; it does not wait for the
                // report.
                Close();  
            }
            
        }


        /// <summary>
        /// Returns whatever the controller gives for the category code; EventGerarOnClick treats an
        /// empty list as no clients.
        /// </summary>
        private List<ClienteSimpleEntity> RetornaListaDeClientesPelaCategoria(string categoria)
        {
            if(ClienteController==null)
                ClienteController = new ClienteController();

            return ClienteController.RetornaClientesPelaCategoriaDaAreaDeNegocio(categoria);
        }

        private List<AreaNegocioEntity> RetornaTiposNegocios()
        {
            var list = list_tiponegocio.Where(x => x.codigo == le_categoriaareanegocio.EditValue.ToString()).ToList();
            return list;
        }


        /// <summary>
        /// Validacao dos campos Path e tipo de negocio
        /// </summary>
        /// <returns></returns>
        private bool Validacao()
        {
            #region Validacao Ano Valido
            //entre 2017 e o próximo ano
            if (this.se_ano.EditValue == null ||
                (decimal)this.se_ano.EditValue < 2017 ||
                (decimal)this.se_ano.EditValue > DateTime.Today.Year + 1)
            {

                GUI.AlertMessage("Ano incorreto");
                return false;
            }

            #endregion

            #region Validacao do Path
            // The path must be non-empty and name an existing directory; that folder is passed as
            // the last process argument.
            if (this.be_path.EditValue == null ||
                this.be_path.EditValue.ToString() == String.Empty ||
                !System.IO.Directory.Exists(this.be_path.EditValue.ToString()))
            {
                GUI.AlertMessage("Este caminho não existe");
                return false;
            }
            #endregion

            #region Validacao do Layout
            // Exactly one layout record must exist for this view, and it must have a nonzero
            // layoutrelatorio; its id becomes the layout argument.
            var layout_impressao = new LayoutController().RetrieveLayoutByView("vw_faturamento_pririnex");

            // When the result is null, the && stops before Count and the || then stops before
            // indexing, so a null or empty result only raises the alert. More than one record is
            // rejected next.
            if (!(layout_impressao != null && layout_impressao.Count > 0)|| layout_impressao[0].layoutrelatorio == 0)
            {
                GUI.AlertMessage("Layout de Faturamento não foi localizado");
                return false;
            }
            else if (layout_impressao.ToList().Count > 1)
            {
                GUI.AlertMessage("Existem mais de um layout válido");
                return false;
            }
            #endregion

            #region Validacao Tipo de Negocio
            // EditValue holds the category code, because the lookup's ValueMember is codigo; null
            // means no category was chosen.
            var tipo_negocio_text = this.le_categoriaareanegocio.EditValue == null ? null : this.le_categoriaareanegocio.EditValue.ToString();

            if (tipo_negocio_text == null)
            {
                Dalnovio.Common.Utils.GUI.AlertMessage("Favor, informe a Categoria");
                return false;
            }
            #endregion

            // Stored only once every check has passed, so a failed validation leaves the previous
            // value in place.
            this.layout = layout_impressao[0].layoutrelatorio;
            return true;
        }



        /// <summary>
        /// Builds the command line for the external report program and starts it without waiting.
        /// The argument order is: module description, user code, decoded connection password,
        /// database name, client list, layout id, month_year and the quoted folder.
        /// </summary>
        private void ExecutarShellFaturamento(string clientes)
        {
            #region Path Externo
            string path;

            // The trailing backslash is doubled before the closing quote, giving "C:\out\\", so
            // the quote is not read as escaped and the program gets C:\out\.
            string versao = this.be_path.EditValue.ToString();
            versao = versao + "\\\\";
            versao = "\"" + versao + "\"";

            ConfiguracoesController controller_config = new ConfiguracoesController();

            // The month number, an underscore and the year, so month 3 gives 3_ followed by the
            // year. The int cast relies on cb_mes holding a Mes value, which the constructor sets.
            string mes_ano = (int)this.cb_mes.EditValue +"_"+ (this.se_ano.EditValue).ToString();            
            string path_install = controller_config.RetornaPathInstalacao();
            // Values that may contain spaces or quotes go through QuoteArgument; the module
            // description is appended unquoted.
            string parametros = " " + ModulosIntegracao.RelatorioFaturamento.GetEnumDescription() + " " + QuoteArgument(DataBaseSessionSingleton.GetInstance().GetSession().User.Codigo) + " " +
               QuoteArgument(MiscelaniaCriprografia.Descodificar(DataBaseConnSingleton.GetInstance().GetConn().Password)) + " " + QuoteArgument(DataBaseSessionSingleton.GetInstance().GetSession().DadosConexao.DataBase);
            // A char plus a string concatenates as text, so each ' ' + QuoteArgument(...) adds a
            // space and the argument, and layout is appended as its decimal digits.
            parametros += ' ' + QuoteArgument(clientes) + ' ' + layout  + ' ' + mes_ano + ' ' + versao;
            // The executable path is the installation folder joined directly with the description
            // of Financas_temporario, with no separator added here.
            path = path_install + (ApplicationTypeExe.Financas_temporario).GetEnumDescription();

            // The loading window closes as soon as Start returns, which happens once the process
            // is launched, not when it ends.
            Carregando carregando = new Carregando();
            carregando.Show();

            Process processo = new Process();
            processo.StartInfo.FileName = path;
            processo.StartInfo.Arguments = parametros;
            processo.StartInfo.CreateNoWindow = false;
            processo.EnableRaisingEvents =true;
            processo.Start();

            carregando.Close();

            #endregion
        }

        /// <summary>
        /// Quotes one argument so that Windows command-line parsing gives it back unchanged. Null
        /// or empty input becomes a pair of quotes, and text with no space, tab or quote is
        /// returned as is.
        /// </summary>
        private static string QuoteArgument(object valor)
        {
            string texto = Convert.ToString(valor);

            if (String.IsNullOrEmpty(texto))
                return "\"\"";

            if (texto.IndexOfAny(new char[] { ' ', '\t', '"' }) < 0)
                return texto;

            // Backslashes are counted instead of copied, because their number depends on what
            // follows. Before a quote they are doubled and one more is added to escape the quote;
            // before any other character they are kept as they are.
            StringBuilder resultado = new StringBuilder("\"");
            int barras = 0;
            foreach (char c in texto)
            {
                if (c == '\\')
                {
                    barras++;
                    continue;
                }

                if (c == '"')
                    resultado.Append('\\', barras * 2 + 1);
                else
                    resultado.Append('\\', barras);

                resultado.Append(c);
                barras = 0;
            }
            // Trailing backslashes are doubled because the closing quote follows them. For
            // example, C:\my dir\ becomes "C:\my dir\\": the inner backslash is kept and the final
            // one doubled.
            resultado.Append('\\', barras * 2);
            resultado.Append('"');
            return resultado.ToString();
        }


        #endregion

        /// <summary>
        /// Contrutor do Relatório
        /// </summary>
        public Report_Faturamento()
        {

            // The permission check runs first. On refusal the constructor returns with no controls
            // created and InitializeComponent not called, so only GeradoComSucesso is meaningful.
            GeradoComSucesso = ValidacaoCredenciais();

            if(!GeradoComSucesso)
            {
                return; 
            }

            this.exportar = false;
            this.LayoutViewEdit = new TableLayoutControlDesigner(0, true);
            this.StartPosition = FormStartPosition.CenterScreen;

            // Confirmar gets two Click handlers: the one passed here sets exportar, and
            // EventGerarOnClick is added next.
            this.btn_gerar = LayoutControlComponentDesigner.Button()
                 .CreateSimpleButton("Confirmar", new EventHandler((Object Sender, EventArgs e) => { exportar = true; }));



            this.btn_gerar.Click += EventGerarOnClick;

            //Componente Ciclo: 
            this.se_ano = LayoutControlComponentDesigner.SpinEdit()
                .Create();

            // The regex mask accepts digits only and SetMaxLength caps the year at four
            // characters; the allowed range is checked in Validacao.
            this.se_ano.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.se_ano.Properties.EditMask = "\\d*";

            LayoutControlComponentDesigner.TextEdit().SetMaxLength(this.se_ano, 4);

            // The month combo is filled from the Mes enum; its EditValue is later cast to int for
            // the month_year argument.
            this.cb_mes = LayoutControlComponentDesigner.ComboBox().Create<Dalnovio.Common.Utils.Mes>(false, true);

            //Componente Arquivo:
            this.be_path = LayoutControlComponentDesigner.ButtonEdit().CreateSaveDialogFolder();


            //Componente Linha de Negócio: PESQUISA
            this.le_categoriaareanegocio = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();            

           

            //Cliente
            if (this.IsAsynchronous())
                SimpleSingleton<YodaWorkerManager>
                    .GetInstance().RegisterContext(
                        this,
                        new YodaWorkerPingAction(() => { return true; })
                    );

            // The client lookup uses this form as its IYodaViewEdit context and has no companion
            // text edit; its Init runs through UpdateUI.
            this.le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEditManually("pessoa", "pessoa", "Cliente");
            this.ClienteLookup = new ClienteViewLookup(this, this.le_cliente, null);

            this.le_cliente.UpdateUI(() => { this.ClienteLookup.Init(); });

           
            //Categoria:
            this.le_categoriaareanegocio.Properties.DataSource = this.RetornaListaDeCategoria();      
            this.le_categoriaareanegocio.Properties.NullValuePromptShowForEmptyValue = true;
            this.le_categoriaareanegocio.Properties.ShowNullValuePromptWhenFocused = true;
            this.le_categoriaareanegocio.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.le_categoriaareanegocio.Properties.ShowFooter = false;
            this.le_categoriaareanegocio.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.le_categoriaareanegocio.Properties.ShowClearButton = false;
            this.le_categoriaareanegocio.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            this.le_categoriaareanegocio.Properties.ShowAddNewButton = false;
            // Display, value and key members are all codigo, so EditValue is the category code
            // string that Validacao and EventGerarOnClick read.
            this.le_categoriaareanegocio.Properties.DisplayMember = "codigo";
            this.le_categoriaareanegocio.Properties.ValueMember = "codigo";
            this.le_categoriaareanegocio.Properties.KeyMember = "codigo";
            this.le_categoriaareanegocio.Name = "categoriaareanegocio";
            this.le_categoriaareanegocio.Properties.PopupFormSize = new System.Drawing.Size(300, 300);
            // The existing columns are removed so that only Código and Descrição, added next in
            // that order, appear in the popup.
            this.le_categoriaareanegocio.Properties.View.Columns.Clear();

            
            var col_categoria = LayoutControlComponentDesigner.GridView().GetColumn("Código", "codigo");
            this.le_categoriaareanegocio.Properties.View.Columns.Add(col_categoria);
            col_categoria.Visible = true;
            col_categoria.VisibleIndex = 0;

            var col_descricao = LayoutControlComponentDesigner.GridView().GetColumn("Descrição", "descricao");
            this.le_categoriaareanegocio.Properties.View.Columns.Add(col_descricao);
            col_descricao.Visible = true;
            col_descricao.VisibleIndex = 1;

            

            this.le_categoriaareanegocio.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            // Sets the Selecione... text shown when no category is chosen.
            this.le_categoriaareanegocio.Properties.NullText = "Selecione...";
            this.le_categoriaareanegocio.Properties.NullValuePrompt = "Selecione...";
            this.le_categoriaareanegocio.Properties.ShowNullValuePromptWhenFocused = true;
            this.le_categoriaareanegocio.Properties.NullValuePromptShowForEmptyValue = true;

            // Defaults the period to the current year and month.
            this.se_ano.UpdateUI( ()=> { this.se_ano.EditValue = DateTime.Today.Year; });
            this.cb_mes.UpdateUI( ()=> { this.cb_mes.EditValue = (Common.Utils.Mes)DateTime.Today.Month; });
            // GetLayout places the editors, so it must run after every one of them has been
            // created above.
            GetLayout();

            this.InitializeComponent();

            // The built layout is added after InitializeComponent, which sets the title and client
            // size.
            this.Controls.Add(LayoutViewEdit.Layout);
        }

        /// <summary>
        /// Loads every category record as the lookup's data source, with no filter.
        /// </summary>
        private List<CategoriaAreaNegocioEntity> RetornaListaDeCategoria()
        {
            YodaRepository<CategoriaAreaNegocioEntity> repo = new YodaRepository<CategoriaAreaNegocioEntity>();
            var result = repo.RetriveAll();

            return result;
        }

        /// <summary>
        /// Adds three rows: the Confirmar button; then month, year, category and client; then the
        /// output folder. Build finishes the layout, which the constructor adds to the form.
        /// </summary>
        public TableLayoutControlDesigner GetLayout()
        {
            this.LayoutViewEdit.AddRows(3);

            this.LayoutViewEdit.GetRow()
                .NewItem(this.btn_gerar, 9, 4, 1, true)
                .BackToRow().BackToLayoutControl()
                .GetRow()
                
                .NewItem(this.cb_mes, 1, 2, 1, true)
                .SetItemText("Mês", true)
                .BackToRow()

                .NewItem(this.se_ano, 3, 2, 1, true)
                .SetItemText("Ano", true)
                .BackToRow()
                
                .NewItem(this.le_categoriaareanegocio, 5, 4, 1, true)
                .SetItemText("Categoria", true)
                .BackToRow()

                .NewItem(this.le_cliente, 9, 4, 1, true)
                .SetItemText("Cliente", true)
                .BackToRow()
                .BackToLayoutControl()                

                .GetRow()
                
                .NewItem(this.be_path, 1, true)
                .SetItemText("Salvar arquivo", true)
                .BackToRow()
                .BackToLayoutControl()

                .Build();

            return LayoutViewEdit;
        }


        /// <summary>
        /// Asks the profile controller whether the user may view the billing report; on refusal it
        /// shows the standard message before returning false.
        /// </summary>
        public bool ValidacaoCredenciais()
        {
            AcessoPerfilUsuarioController controller_perfil_usuario = new AcessoPerfilUsuarioController();

            bool validacao = controller_perfil_usuario.TemPermissao(ModuloAcessoPerfilUsuario.RelatorioFaturamento, OperacaoAcessoPerfilUsuario.Consultar);

            if (!validacao)
            {
                GUI.AlertMessage(AcessoPerfilUsuarioController.MensagemConsultar());
            }


            return validacao;

        }

        #endregion
        #region IYodaViewEdit
        /// <summary>
        /// The IYodaViewEdit members below are empty or return fixed values, apart from GetContext,
        /// GetCaption and the IsAsync pair; GetContext returns the form itself.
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
            return this.Text;
        }

        public virtual int GetHeight()
        {
            return 800;
        }

        public void SetAsync(bool asynchronous)
        {
            this.IsAsync = asynchronous;
        }

        public bool IsAsynchronous()
        {
            return this.IsAsync;
        }

        #endregion

        #region System

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Report_Faturamento
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 253);
            this.Name = "Report_Faturamento";
            this.ShowIcon = false;
            this.Text = "Relatório de Faturamento - PDF";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
