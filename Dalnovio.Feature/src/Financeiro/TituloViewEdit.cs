/*
 * Edits a financial title. CreateComponents makes the DevExpress editors, ConfigureLookups wraps
 * the search editors in lookup classes, GetLayout arranges them in a five-row grid plus a
 * card-data tab, and Bind ties each control to a TituloEntity property, with card fields reached
 * through the nested InformacaoCartao object. TituloController.Update handles update requests, and
 * the validator adds payment-method rules. Value, status, client and the card lookups are created
 * disabled. A button reloads the payment method and, for boleto types only, launches an external
 * finance executable with module, login, password, database, title id and TRUE.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;

namespace Dalnovio.Feature.Financeiro
{
    public class TituloViewEdit : YodaViewEdit<TituloEntity>
    {
        /// <summary>
        /// A single instance is created in the constructor; GetController returns it, and the
        /// update request handler calls it.
        /// </summary>
        private TituloController Controller { get; set; }

        /// <summary>
        /// These wrappers are created in ConfigureLookups around the matching search editors and
        /// attached in Bind, so they stay null until ConfigureLookups runs.
        /// </summary>
        private FormaPagamentoViewLookup FormaPagamentoLookup { get; set; }
        private MeioEletronicoViewLookup MeioEletronicoLookup { get; set; }
        private OperadoraCartaoViewLookup OperadoraCartaoLookup { get; set; }
        private BandeiraCartaoViewLookup BandeiraCartaoLookup { get; set; }
        private Participante.ClienteViewLookup ClienteLookup { get; set; }

        /// <summary>
        /// Used only to get the installation folder where the boleto button finds its executable.
        /// </summary>
        private ConfiguracoesController ControllerConfig { get; set; }

        private TextEdit te_numero { get; set; }
        private DateEdit de_vencimento { get; set; }
        private CalcEdit ce_valor { get; set; }

        public SearchLookUpEdit le_formapagamento { get; set; }
        public TextEdit te_formapagamento { get; set; }
        private ComboBoxEdit le_situacao { get; set; }

        public SearchLookUpEdit le_cliente { get; set; }
        public TextEdit te_cliente { get; set; }

        public SimpleButton btn_visualizarBoleto { get; set; }
        //Aba cartão
        private SearchLookUpEdit le_operadora { get; set; }
        private SearchLookUpEdit le_bandeira { get; set; }
        private ComboBoxEdit le_tipooperacao { get; set; }
        private SearchLookUpEdit le_meioeletronico { get; set; }
        private TextEdit te_documentocartao { get; set; }
        private TextEdit te_autorizacaocartao { get; set; }

        private DevExpress.XtraTab.XtraTabControl tc_geral { get; set; }
        /// <summary>
        /// This tab page sits inside tc_geral and receives the card grid built by
        /// GetLayoutDadosCartao.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage tp_dadoscartao { get; set; }

        /// <summary>
        /// A new instance is built each time GetLayout runs, replacing any earlier one.
        /// </summary>
        private TableLayoutControlDesigner LayoutDadosCartao { get; set; }
        public TituloViewEdit() : base("No caption defined.")
        {
            // Both controllers exist from construction, so GetController and the boleto button
            // never see them unset.
            this.Controller = new TituloController();
            this.ControllerConfig = new ConfiguracoesController();
        }

        public override YodaController<TituloEntity> GetController()
        {
            return Controller;
        }

        public override void CreateComponents()
        {
            // Base controls come first. Every editor below must exist before ConfigureLookups
            // wraps the search editors and GetLayout places them.
            base.CreateComponents();
            te_numero = LayoutControlComponentDesigner.TextEdit().Create();
            de_vencimento = LayoutControlComponentDesigner.DateEdit().Create();
            ce_valor = LayoutControlComponentDesigner.CalcEdit().Create();
            // The value is display-only here, and ParserToTituloAlterarAPI does not copy valor
            // into the update model either.
            ce_valor.Enabled = false;
            le_formapagamento = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            te_formapagamento = LayoutControlComponentDesigner.TextEdit().Create();
            tc_geral = LayoutControlComponentDesigner.TabControl().Create();
            // The tab page is created on tc_geral, so tc_geral must already exist;
            // GetLayoutDadosCartao fills this page later.
            tp_dadoscartao = LayoutControlComponentDesigner.TabControl().CreateTab(tc_geral, "Dados do Cartão");
            le_situacao = LayoutControlComponentDesigner.ComboBox().Create<Dalnovio.Feature.Financeiro.TituloSituacao>();
            // Status, client and the card lookups below are shown but not editable; their values
            // come only from the bound entity.
            le_situacao.Enabled = false;
            le_cliente = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_cliente.Enabled = false;
            te_cliente = LayoutControlComponentDesigner.TextEdit().Create();
            le_operadora = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_operadora.Enabled = false;
            le_bandeira = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_bandeira.Enabled = false;
            le_tipooperacao = LayoutControlComponentDesigner.ComboBox().Create<Dalnovio.Feature.Financeiro.TipoOperacao>();
            le_tipooperacao.Enabled = false;
            le_meioeletronico = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit();
            le_meioeletronico.Enabled = false;
            te_documentocartao = LayoutControlComponentDesigner.TextEdit().Create();
            te_autorizacaocartao = LayoutControlComponentDesigner.TextEdit().Create();

            // The click handler is attached when the button is created, so every click runs
            // visualizarBoletoOnClick.
            btn_visualizarBoleto = LayoutControlComponentDesigner.Button().CreateSimpleButton("Visualizar Boleto", visualizarBoletoOnClick);
        }


        /// <summary>
        /// Reloads the payment method from the repository by the title's id_formapagamento before
        /// checking its type, so the check uses the stored row rather than what the bound
        /// navigation held. Any type other than Boleto shows an alert and launches nothing.
        /// </summary>
        private void visualizarBoletoOnClick(object sender, EventArgs e)
        {
            TituloEntity titulo = this.GetCurrent();

            titulo.FormaPagamento = new YodaRepository<FormaPagamentoEntity>(false).RetriveOne(x => x.formapagamento == titulo.id_formapagamento);

            if (this.GetCurrent().FormaPagamento.tipo != TipoFormaPagamento.Boleto)
            {
                GUI.AlertMessage("Para visualizar o Boleto, o tipo de Forma de Pagamento deve ser boleto");
            }
            else
            {
                // The executable name is appended straight to this folder with no separator added,
                // so the configured path has to end with one.
                string pathInstalacao = this.ControllerConfig.RetornaPathInstalacao();

                // Args is built out of order. With module M, login user1, password p, database db1
                // and title id G, the final arguments read: M "user1" "p" "db1" G TRUE, with a
                // leading space. Only the module and the id go unquoted.
                string Args = $" {QuoteArgument(SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo)} "; //Login
                // The stored connection password is passed through
                // MiscelaniaCriprografia.Descodificar before quoting, so the child process
                // receives the value that method returns.
                Args += $"{QuoteArgument(MiscelaniaCriprografia.Descodificar(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().Password))}"; //Senha

                Args = $" {Enumerations.GetEnumDescription(ModulosIntegracao.Boleto)}" + Args;
                Args = Args + $" {QuoteArgument(SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase)} ";

                string ApplicationOpen = pathInstalacao + Enumerations.GetEnumDescription(ApplicationTypeExe.Financas_temporario);
                // Carregando is visible only while the launch happens; Process.Start does not wait
                // for the program to exit, so the window closes right after the start.
                Carregando load = new Carregando();
                load.Show();
                Process process = new System.Diagnostics.Process();

                process.StartInfo.FileName = ApplicationOpen;
                // A Guid's default text has no spaces or quotes, so appending the id unquoted
                // keeps it as one argument.
                process.StartInfo.Arguments = Args + this.GetCurrent().id.ToString() + " " + "TRUE";
                process.StartInfo.CreateNoWindow = false;
                process.EnableRaisingEvents = true;
                process.Start();
                load.Close();
            }
        }

        /// <summary>
        /// Quotes one argument so the Microsoft C runtime and CommandLineToArgvW parsing rules read
        /// it back unchanged. Backslashes are counted and written only once the next character
        /// shows whether they precede a quote. For example, a\"b becomes "a\\\"b" including the
        /// outer quotes.
        /// </summary>
        private static string QuoteArgument(string a_value)
        {
            // Null becomes an empty string, which produces an argument of just two quote
            // characters.
            string value = a_value ?? string.Empty;
            StringBuilder builder = new StringBuilder("\"");
            int backslashes = 0;

            foreach (char c in value)
            {
                // Backslashes are held back because their meaning depends on the character that
                // follows them.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    // Before a quote, each pending backslash is doubled and one more escapes the
                    // quote, so one backslash then a quote becomes three backslashes then the
                    // quote.
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes not followed by a quote are literal, so they are written exactly
                    // as counted.
                    builder.Append('\\', backslashes);
                }

                builder.Append(c);
                backslashes = 0;
            }

            // Trailing backslashes are doubled so the closing quote is not escaped; C:\dir\
            // becomes "C:\dir\\" with its quotes.
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        public override TableLayoutControlDesigner GetLayout()
        {
            // Five rows are added for the five GetRow chains below: the button; number, due date
            // and value; payment and status; client; and the tab control.
            base.LayoutViewEdit.AddRows(5);
            base.LayoutViewEdit.GetRow()
                                   .NewItem(btn_visualizarBoleto, 1, 4, 1).BackToRow()
                               .BackToLayoutControl().GetRow()
                                   .NewItem(te_numero, 1, 4).SetItemText("Número").BackToRow()
                                   .NewItem(de_vencimento, 5, 4).SetItemText("Vencimento").BackToRow()
                                   .NewItem(ce_valor, 9, 4).SetItemText("Valor").BackToRow()
                               .BackToLayoutControl().GetRow()
                                   .NewItem(le_formapagamento, 1, 4).SetItemText("Forma de Pagamento").BackToRow()
                                   .NewItem(te_formapagamento, 5, 4).BackToRow()
                                   .NewItem(le_situacao, 9, 4).SetItemText("Situação").BackToRow()
                               .BackToLayoutControl().GetRow()
                                   .NewItem(le_cliente, 1, 4).SetItemText("Cliente").BackToRow()
                                   .NewItem(te_cliente, 5, 8).BackToRow()
                               .BackToLayoutControl().GetRow()
                                   .NewItem(this.tc_geral, 1, true).BackToRow()
                               .BackToLayoutControl()
                               .Build();

            // Fills the card tab. tp_dadoscartao comes from CreateComponents, so GetLayout depends
            // on CreateComponents having run.
            this.GetLayoutDadosCartao();

            return base.LayoutViewEdit;
        }

        private void GetLayoutDadosCartao()
        {
            // The card layout holds two rows: operator, brand and operation type; then electronic
            // means, document number and authorization.
            this.LayoutDadosCartao = new TableLayoutControlDesigner(2, true);

            LayoutDadosCartao.GetRow()
                    .NewItem(le_operadora, 1, 4).SetItemText("Operadora").BackToRow()
                    .NewItem(le_bandeira, 5, 4).SetItemText("Bandeira").BackToRow()
                    .NewItem(le_tipooperacao, 9, 4).SetItemText("Tipo Operação").BackToRow()
                .BackToLayoutControl().GetRow()
                    .NewItem(le_meioeletronico, 1, 4).SetItemText("Meio Eletrônico").BackToRow()
                    .NewItem(te_documentocartao, 5, 4).SetItemText("Número Doc").BackToRow()
                    .NewItem(te_autorizacaocartao, 9, 4).SetItemText("Autorização").BackToRow()
                .BackToLayoutControl()
                .Build();

            // The finished grid becomes a child of the tab page; each further call adds another
            // layout to the same page.
            this.tp_dadoscartao.Controls.Add(LayoutDadosCartao.Layout);
        }

        /// <summary>
        /// Base binding runs first, then each control or lookup wrapper is tied to a property path.
        /// The wrappers come from ConfigureLookups, so Bind relies on that having run.
        /// </summary>
        public override void Bind(TituloEntity a_entity)
        {
            base.Bind(a_entity);
            base.BindTo(te_numero, nameof(a_entity.numero));
            base.BindTo(de_vencimento, nameof(a_entity.vencimento));
            base.BindTo(ce_valor, nameof(a_entity.valor));
            // This binds the FormaPagamento navigation object, while the validator checks
            // id_formapagamento instead.
            base.BindTo(FormaPagamentoLookup, "FormaPagamento"); //NOSONAR
            //Bind Aba Cartão
            base.BindTo(BandeiraCartaoLookup, "InformacaoCartao.BandeiraCartao");
            base.BindTo(MeioEletronicoLookup, "InformacaoCartao.MeioEletronico");
            base.BindTo(OperadoraCartaoLookup, "InformacaoCartao.OperadoraCartao");
            base.BindTo(le_tipooperacao, "InformacaoCartao.tipooperacaocartao");
            base.BindTo(te_documentocartao, nameof(a_entity.documentocartao));
            base.BindTo(te_autorizacaocartao, nameof(a_entity.autorizacaocartao));

            base.BindTo(le_situacao, nameof(a_entity.situacao));
            // The client lookup also fills te_cliente; because le_cliente is disabled, the client
            // is shown here but cannot be chosen.
            base.BindTo(this.ClienteLookup, nameof(a_entity.Cliente));

        }

        public override void RegisterRequestsActions()
        {
            // The sender is cast with as, so a sender that is not a TituloEntity reaches
            // Controller.Update as null.
            base.RegisterRequestEvent(a_sender => Controller.Update(a_sender as TituloEntity), YodaViewAutoSaveRule.Update);
        }

        public override YodaValidator<TituloEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
        {
            // Base rules come first; the title-specific checks are added for every rule except
            // AfterUpdate.
            YodaValidator<TituloEntity> validator = base.GetValidator(a_autoSaveAction);

            if (a_autoSaveAction != YodaViewAutoSaveRule.AfterUpdate)
            {
                // Boxing a null Guid? gives null, so the first test catches an unset payment
                // method and the second catches an explicit Guid.Empty.
                validator.Push(le_formapagamento, x => ((object)x.id_formapagamento == null || x.id_formapagamento == Guid.Empty), "A forma de pagamento é obrigatória");
                validator.Push(de_vencimento, x => x.vencimento == null, "A data de vencimento é obrigatória");
            }
            return validator;
        }

        public override string GetCaption()
        {
            return "Título";
        }

        public override void ConfigureLookups()
        {
            // Each wrapper attaches to an editor made in CreateComponents, so this must run after
            // it. Only the payment and client lookups get companion text boxes.
            base.ConfigureLookups();
            FormaPagamentoLookup = new FormaPagamentoViewLookup(this, le_formapagamento, te_formapagamento);
            //Lookups para campos da aba Cartão
            MeioEletronicoLookup = new MeioEletronicoViewLookup(this, le_meioeletronico);
            OperadoraCartaoLookup = new OperadoraCartaoViewLookup(this, le_operadora);
            BandeiraCartaoLookup = new BandeiraCartaoViewLookup(this, le_bandeira);
            ClienteLookup = new Participante.ClienteViewLookup(this, le_cliente, te_cliente);
        }
    }
}
