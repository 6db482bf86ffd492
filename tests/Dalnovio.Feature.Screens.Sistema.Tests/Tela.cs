// Test support for the screens of the Sistema, Tabela Padrão, Cadastro and Parceiros pages: the
// login behind the licence (ProgramWindow), a route's action run with a main window as parent, a
// browser opened as those routes open it (YodaLayoutViewDesigner.ShowBrowser: the browser, with its
// edit view beside it when it has one), its editors found by their captions, and modal windows
// worked on while they are open.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Npgsql;
using TestSupport;

namespace Dalnovio.Feature.Screens.Tests
{
    public static class Tela
    {
        public const string Grupo = "6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01", Empresa = "6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a02", Estabelecimento = "6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03";
        static Form principal;
        static int profundidade;

        public static void Entrar() => ProgramWindow.Login();

        /// <summary>
        /// The parent a route gets: an MDI window standing for the program's window, which is not
        /// shown here (showing it starts its login and licence check).
        /// </summary>
        public static Form Principal()
        {
            if (principal == null) { principal = new Form { IsMdiContainer = true, Width = 1280, Height = 900 }; principal.Show(); }
            return principal;
        }

        /// <summary>Runs a ribbon route's action, as its button does, with that parent.</summary>
        public static void Rota(string pagina, string grupo, string rota) =>
            ((Dalnovio.Framework.CoreApplication.ICoreApplicationRoute)ProgramWindow.Link(pagina, grupo, rota).Item.Tag).Execute(Principal());

        /// <summary>Opens the browser as ShowBrowser&lt;B&gt;(parent, Web) does, keeping the instance.</summary>
        public static B Abrir<B>() where B : IYodaViewBrowser, new()
        {
            var browser = new B();
            (browser.NeedViewEdit() ? YodaLayoutViewDesigner.ConfigureLayoutViewBrowserEdit(browser, YodaViewLayoutMode.Web)
                                    : YodaLayoutViewDesigner.ConfigureLayoutViewBrowser(browser, YodaViewLayoutMode.Web)).Show(Principal(), false);
            Esperar(1500);
            return browser;
        }

        public static Form Janela(IYodaView view) => ((YodaLayoutViewBase)view.GetLayoutView()).MainForm;

        public static YodaLayoutViewBaseBrowser Botoes(IYodaViewBrowser browser) => (YodaLayoutViewBaseBrowser)browser.GetLayoutView();

        /// <summary>Lets the windows run their pending work (Shown handlers, workers' updates).</summary>
        public static void Esperar(int ms = 300)
        {
            var fim = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fim) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        /// <summary>Selects the first listed row that matches, as a click on it does.</summary>
        public static E Selecionar<E>(YodaViewBrowser<E> browser, Func<E, bool> linha) where E : YodaEntity, new()
        {
            var linhas = browser.DataControl.DataSource.Objects();
            var grade = Todos(Janela(browser)).OfType<DevExpress.XtraGrid.GridControl>().FirstOrDefault();
            if (grade != null) ((DevExpress.XtraGrid.Views.Grid.GridView)grade.MainView).FocusedRowHandle = linhas.FindIndex(e => linha(e));
            else
            {
                var arvore = Todos(Janela(browser)).OfType<DevExpress.XtraTreeList.TreeList>().First();
                arvore.FocusedNode = arvore.GetNodeByVisibleIndex(linhas.FindIndex(e => linha(e)));
            }
            Esperar(800);
            return browser.DataControl.GetCurrent();
        }

        public static IEnumerable<Control> Todos(Control raiz) => raiz.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Todos(c)));

        /// <summary>The layout item of the visible editor whose caption is the given one.</summary>
        static LayoutControlItem Item(Control raiz, string rotulo) =>
            Todos(raiz).OfType<BaseEdit>().Where(c => c.Visible).Select(c => c.Tag as LayoutControlItem
                ?? Todos(raiz).OfType<LayoutControl>().Select(l => l.GetItemByControl(c)).FirstOrDefault(i => i != null)).First(i => i?.Text == rotulo);

        public static BaseEdit Editor(Control raiz, string rotulo) => (BaseEdit)Item(raiz, rotulo).Control;

        public static void Preencher(Control raiz, params object[] rotulosEValores)
        {
            for (int i = 0; i < rotulosEValores.Length; i += 2) Editor(raiz, (string)rotulosEValores[i]).EditValue = rotulosEValores[i + 1];
            Esperar(200);
        }

        /// <summary>The message an editor shows for a rule it breaks.</summary>
        public static string Erro(Control raiz, string rotulo) => Item(raiz, rotulo).OptionsToolTip.ToolTip;

        /// <summary>The new-record button of a browser on a tab page (caption and row count; its header adds it sixth), the page selected.</summary>
        public static SimpleButton Novo(Control raiz, string aba) => NaAba(raiz, aba, 5);

        /// <summary>A header button of a browser on a tab page, the page selected: 5 new, 4 alter, 3 remove record.</summary>
        public static SimpleButton NaAba(Control raiz, string aba, int botao)
        {
            Func<ButtonEdit> busca = () => Todos(raiz).OfType<DevExpress.XtraTab.XtraTabPage>().Where(p => p.Text.StartsWith(aba)).SelectMany(Todos).OfType<ButtonEdit>().FirstOrDefault();
            for (int i = 0; i < 40 && busca() == null; i++) Esperar(500);
            var pagina = Todos(raiz).OfType<DevExpress.XtraTab.XtraTabPage>().First(p => p.Text.StartsWith(aba));
            ((DevExpress.XtraTab.XtraTabControl)pagina.Parent).SelectedTabPage = pagina;
            Esperar(500);
            return (SimpleButton)busca().Parent.Controls[botao];
        }

        public static SimpleButton Botao(Control raiz, string texto) => Todos(raiz).OfType<SimpleButton>().First(b => b.Text == texto && b.Visible);

        /// <summary>An edit view's remove button: the one its header adds after "Salvar".</summary>
        public static SimpleButton Excluir(Control raiz)
        {
            var salvar = Botao(raiz, "Salvar");
            var botoes = salvar.Parent.Controls.OfType<SimpleButton>().ToList();
            return botoes[botoes.IndexOf(salvar) + 1];
        }

        /// <summary>
        /// Clicks and lets the work run, answering yes to questions and closing the windows it opens
        /// (the ones open before stay); the messages shown.
        /// </summary>
        public static List<string> Clicar(SimpleButton botao, int ms = 1500)
        {
            var abertas = Application.OpenForms.Cast<Form>().ToList();
            return Dialogs.Run(() => { botao.PerformClick(); Esperar(ms); }, f => !abertas.Contains(f) && Sim(f));
        }

        public static string Status(Control raiz) => string.Join("\n", Todos(raiz).OfType<LabelControl>().Select(l => l.Text));

        /// <summary>
        /// Runs what opens a modal window (an edit view, a dialog) and works on the first one while
        /// it is open, then closes it; message boxes are answered yes and their texts returned.
        /// </summary>
        public static List<string> Modal(Action abrir, Action<Form> agir)
        {
            Form janela = null;
            Exception erro = null;
            // Inside another Modal's window the innermost one looks after the windows.
            int nivel = ++profundidade;
            var antes = Application.OpenForms.Cast<Form>().ToList();
            List<string> mensagens;
            try { mensagens = Dialogs.Run(abrir, f =>
            {
                if (nivel != profundidade || antes.Contains(f)) return false;
                if (Mensagem(f)) return Sim(f);
                if (janela != null) return f != janela;
                janela = f;
                // A timer that returns until the edit view has built its editors (workers do it once
                // the window is shown), so the dialog's own loop runs meanwhile.
                var limite = DateTime.Now.AddSeconds(60);
                var inicio = new Timer { Interval = 200 };
                inicio.Tick += (origem, evento) =>
                {
                    if (!Todos(f).OfType<BaseEdit>().Any(c => c.Visible) && DateTime.Now < limite) return;
                    inicio.Dispose();
                    try { Esperar(1000); agir(f); }
                    catch (Exception e) { erro = e; }
                    finally { f.Close(); }
                };
                inicio.Start();
                return false;
            }); }
            finally { profundidade--; }
            if (erro != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(erro).Throw();
            return mensagens;
        }

        static bool Mensagem(Form f) => f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) != null;

        /// <summary>A message box is closed answering Yes (a question) or OK.</summary>
        static bool Sim(Form f)
        {
            if (!Mensagem(f)) return true;
            f.DialogResult = DialogResult.Yes;
            return false;
        }

        public static void ExcluirCliente(Guid id) =>
            Sql("delete from ns.enderecos where id_pessoa = @p0; delete from ns.conjuntosclientes where registro = @p0; delete from ns.pessoas where id = @p0", id);

        /// <summary>A client (responsável financeiro) in the session's client set, with a main address (Principal, the default one), as its edit saves it.</summary>
        public static Guid Cliente(string nome, string documento)
        {
            var id = Guid.NewGuid();
            Sql("insert into ns.pessoas (id, pessoa, nome, nomefantasia, qualificacao, cnpj, chavecnpj, bloqueado, contratounificadonacobranca, clienteativado) " +
                "values (@p0, @p1, @p2, @p2, 0, @p1, @p1, false, false, 1); " +
                "insert into ns.conjuntosclientes (conjunto, registro) select conjunto, @p0 from ns.conjuntos where cadastro = 6; " +
                "insert into ns.enderecos (id_pessoa, tipologradouro, logradouro, numero, bairro, cep, ibge, cidade, uf, tipoendereco, enderecopadrao) " +
                "values (@p0, 'R', 'da Assembleia', '10', 'Centro', '20040002', '3304557', 'Rio de Janeiro', 'RJ', 0, 1)", id, documento, nome);
            return id;
        }

        /// <summary>A pessoa física category of the session's grupo empresarial.</summary>
        public static Guid Categoria()
        {
            var id = Guid.NewGuid();
            Sql("insert into ns.categoriaspessoasfisicas (categoriapessoafisica, codigo, descricao, id_grupoempresarial) values (@p0, 'PAC', 'Paciente', @p1)", id, Guid.Parse(Grupo));
            return id;
        }

        /// <summary>A pessoa física of the category, in the session's pessoa física set, with a main (delivery) address, as its edit saves it.</summary>
        public static Guid PessoaFisica(string nome, string cpf, Guid categoria)
        {
            var id = Guid.NewGuid();
            Sql("insert into ns.pessoasfisicas (pessoafisica, codigo, nome, cpf, sexo, categoriapessoafisica, bloqueado) values (@p0, '1', @p1, @p2, 1, @p3, false); " +
                "insert into ns.conjuntospessoasfisicas (conjunto, registro) select conjunto, @p0 from ns.conjuntos where cadastro = 16; " +
                "insert into ns.enderecos (id_pessoafisica, tipologradouro, logradouro, numero, bairro, cep, ibge, cidade, uf, tipoendereco, enderecopadrao) " +
                "values (@p0, 'R', 'da Assembleia', '10', 'Centro', '20040002', '3304557', 'Rio de Janeiro', 'RJ', 1, 1)", id, nome, cpf, categoria);
            return id;
        }

        public static object Sql(string sql, params object[] valores)
        {
            using (var conn = new NpgsqlConnection($"Host=127.0.0.1;Port=5432;Database={TestDatabase.Name};Username={TestDatabase.Role};Password={TestDatabase.Password}"))
            {
                conn.Open();
                using (var command = new NpgsqlCommand(sql, conn))
                {
                    for (int i = 0; i < valores.Length; i++) command.Parameters.AddWithValue("p" + i, valores[i]);
                    return command.ExecuteScalar();
                }
            }
        }
    }
}
