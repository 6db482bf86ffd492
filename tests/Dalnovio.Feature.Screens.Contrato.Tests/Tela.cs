// Test support of the contract screens: the login (behind the licence check, as the shell's tests
// do), the test data (Dados.sql, loaded once), a window that hosts the screens as the ribbon's
// window does, and waiting for what the screens load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Npgsql;
using TestSupport;

namespace Dalnovio.Feature.Screens.Contrato.Tests
{
    public static class Tela
    {
        public const string ContratoId = "c0a70000-0000-0000-0000-000000000031";
        static Form janela;
        static int profundidade;

        public static void Login()
        {
            var pasta = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(pasta, "dalnovio.ini"), "[Conexao Default]\nProvider=PostgreSQL\nServidor=127.0.0.1\nDatabase=" + TestDatabase.Name + "\nPorta=5432\n");
            var ini = new DataBaseIniFileManager();
            ini.Init();
            CoreApplicationAuthenticationController.Validate("ADMIN", "admin", ini.GetModel(0), true);
            if ((long)Sql("select count(*) from financas.contratos where contrato = @c", ("c", Guid.Parse(ContratoId))) == 0)
                Sql(File.ReadAllText(Path.Combine(pasta, "Dados.sql")));
        }

        public static object Sql(string sql, params (string, object)[] valores)
        {
            using (var conn = new NpgsqlConnection($"Host=127.0.0.1;Port=5432;Database={TestDatabase.Name};Username={TestDatabase.Role};Password={TestDatabase.Password}"))
            using (var command = new NpgsqlCommand(sql, conn))
            {
                conn.Open();
                foreach (var (nome, valor) in valores) command.Parameters.AddWithValue(nome, valor);
                return command.ExecuteScalar();
            }
        }

        /// <summary>Opens a browser the way a ribbon route does (YodaLayoutViewDesigner.ShowBrowser) in
        /// the MDI window, and waits for its rows.</summary>
        public static B Abrir<B>(B browser, Func<B, bool> carregado = null) where B : IYodaViewBrowser
        {
            if (janela == null) { janela = new Form { IsMdiContainer = true, Width = 1300, Height = 850 }; janela.Show(); }
            YodaLayoutViewDesigner.ConfigureLayoutViewBrowser(browser, YodaViewLayoutMode.Web).Show(janela, false);
            Ate(() => carregado == null || carregado(browser));
            return browser;
        }

        /// <summary>Lets the windows work until the condition holds (20 s at most).</summary>
        public static void Ate(Func<bool> condicao)
        {
            var fim = DateTime.Now.AddSeconds(20);
            while (!condicao())
            {
                if (DateTime.Now > fim) throw new TimeoutException("A tela não chegou ao estado esperado.");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Runs an action that opens a window (an edit view, a form); once the window is
        /// there and pronto holds, runs dentro in it and closes it. Message boxes and the other windows
        /// opened meanwhile (shown to outros first) are closed as they open; their texts come back.</summary>
        public static List<string> Modal(Action abrir, Func<Form, bool> pronto, Action<Form> dentro, Action<Form> outros = null, bool sim = true)
        {
            int nivel = ++profundidade;
            var antes = Application.OpenForms.Cast<Form>().ToList();
            Form primeira = null;
            Exception erro = null;
            var limite = DateTime.Now.AddSeconds(30);
            List<string> textos = new List<string>();
            try { textos = Dialogs.Run(abrir, f =>
            {
                // The windows open before this Modal and those an inner Modal looks after stay.
                if (nivel != profundidade || antes.Contains(f)) return false;
                if (f.GetType().FullName.StartsWith("System.Windows.Forms.MessageBox"))
                {
                    // Questions are answered Yes (sim) or No.
                    if (f.Text == "Pergunta") { f.DialogResult = sim ? DialogResult.Yes : DialogResult.No; return false; }
                    return true;
                }
                if (primeira == null)
                {
                    primeira = f;
                    // A timer of its own, so that the message boxes dentro opens are still closed.
                    var passo = new Timer { Interval = 100 };
                    passo.Tick += (s, e) =>
                    {
                        if (!pronto(f) && DateTime.Now < limite) return;
                        passo.Stop();
                        try { if (!pronto(f)) throw new TimeoutException("A tela não chegou ao estado esperado."); dentro(f); }
                        catch (Exception x) { erro = x; }
                        finally { f.Close(); }
                    };
                    passo.Start();
                }
                if (f == primeira) return false;
                outros?.Invoke(f);
                return true;
            }); }
            finally { profundidade--; }
            if (erro != null) throw new Exception(string.Join(Environment.NewLine, textos.Distinct()), erro);
            return textos;
        }

        /// <summary>Runs an action that only opens message boxes; their texts.</summary>
        public static List<string> Mensagens(Action acao) => Modal(acao, f => true, f => { });

        public static T Controle<T>(Form f, string texto) where T : Control => Controles(f).OfType<T>().First(c => c.Text == texto);

        /// <summary>The editor a layout shows under a caption.</summary>
        public static T Campo<T>(Form f, string rotulo) where T : Control => (T)Item(f, rotulo).Control;

        /// <summary>The message a validation left on the field under a caption.</summary>
        public static string Dica(Form f, string rotulo) => Item(f, rotulo).OptionsToolTip.ToolTip;

        static DevExpress.XtraLayout.LayoutControlItem Item(Form f, string rotulo) =>
            Controles(f).OfType<DevExpress.XtraLayout.LayoutControl>().SelectMany(l => l.Items).First(i => i.Text == rotulo);

        public static int Linhas(Form f, string coluna) =>
            Controles(f).OfType<DataGridView>().Where(g => g.Columns.Cast<DataGridViewColumn>().Any(c => c.HeaderText == coluna)).Select(g => g.Rows.Count).DefaultIfEmpty(-1).Max();

        public static IEnumerable<Control> Controles(Control raiz) => raiz.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controles(c)));
    }
}
