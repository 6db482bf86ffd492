// The Produto and Equipamento screens as the program shows them: a login (behind the licence
// check, through CoreApplicationAuthenticationController), the program's window whose ribbon
// routes open the screens, the rows a screen lists once loaded, and plain SQL to look at what was
// saved.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Npgsql;
using TestSupport;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovio.Feature.Screens.Produto.Tests
{
    public static class Tela
    {
        public static readonly Guid Grupo = Guid.Parse("6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01");
        public static readonly Guid Estabelecimento = Guid.Parse("6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03");
        public static readonly Guid Unidade = Guid.Parse("6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2b01");
        public static readonly Guid Figura = Guid.Parse("6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2b11");

        /// <summary>Shows the program's window once (its screens load when shown; the login its first
        /// showing runs takes the test host's arguments for the suite's and fails, logging no one
        /// in) and logs in as ADMIN.</summary>
        public static void Login()
        {
            if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession()?.User != null) return;
            if (!ProgramWindow.Window().Visible) Dialogs.Run(() => { try { ProgramWindow.Window().Show(); } catch (FormatException) { } Espera(1000); });
            ProgramWindow.Login();
        }

        public static string Codigo(string prefixo) => prefixo + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();

        public static void Espera(int ms)
        {
            var relogio = Stopwatch.StartNew();
            while (relogio.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        /// <summary>Clicks the ribbon route (page, group, caption) of the program's window, or runs
        /// the given route action on it, and returns its screen once its list is loaded (its caption ends with
        /// the number of rows).</summary>
        public static Form Abre(string pagina, string grupo, string rota, Action<Control> fora = null)
        {
            Login();
            foreach (var aberta in ProgramWindow.Window().MdiChildren) aberta.Close();
            Form tela;
            if (fora == null) tela = ProgramWindow.Open(pagina, grupo, rota);
            else { fora(ProgramWindow.Window()); tela = ProgramWindow.Window().MdiChildren.Last(); }
            var relogio = Stopwatch.StartNew();
            while (!Regex.IsMatch(tela.Text, @"\(\d+\)$"))
            {
                if (relogio.ElapsedMilliseconds > 30000) throw new TimeoutException("A tela não carregou: " + tela.Text);
                Espera(200);
            }
            Espera(500);
            return tela;
        }

        /// <summary>Clicks a route that opens a modal window and runs the steps on it; returns the
        /// texts of the message boxes they raised (closed as they open).</summary>
        public static List<string> AbreModal(string pagina, string grupo, string rota, Action<Form> passos)
        {
            Login();
            Form janela = null;
            var vistas = Dialogs.Run(() => ProgramWindow.Open(pagina, grupo, rota), f =>
            {
                if (f.GetType().Namespace == "System.Windows.Forms") return true;
                if (janela == null) { janela = f; f.BeginInvoke(new Action(() => { try { passos(f); } finally { f.Close(); } })); }
                return false;
            });
            return vistas.Where(v => janela == null || !v.StartsWith(janela.Text + ":")).ToList();
        }

        public static IEnumerable<Control> Todos(Control raiz) => raiz.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Todos(c)));

        /// <summary>Shows the edit view on the entity, modal, as a browser's Alterar opens it, runs the
        /// steps on its window once it shows the record, and closes it.</summary>
        public static void Edita(IYodaViewEdit edicao, YodaEntity entidade, Action<Form, YodaLayoutViewBaseEdit> passos)
        {
            Login();
            var janela = YodaLayoutViewDesigner.ConfigureLayoutViewEdit(edicao, YodaViewLayoutMode.Desktop, entidade);
            var tela = (YodaLayoutViewBaseEdit)edicao.GetLayoutView();
            bool feito = false;
            Exception erro = null;
            Dialogs.Run(() => janela.ShowModal(false, 0, 0), f =>
            {
                if (f != janela.MainForm) return true;
                if (feito || !tela.sb_save.Visible) return false;
                feito = true;
                f.BeginInvoke((Action)(() => { try { Espera(1000); passos(f, tela); } catch (Exception x) { erro = x; } finally { f.Close(); } }));
                return false;
            });
            if (erro != null) throw erro;
        }

        /// <summary>The editor a layout shows under a caption.</summary>
        public static Control Campo(Control tela, string rotulo) =>
            Todos(tela).OfType<DevExpress.XtraLayout.LayoutControl>().SelectMany(l => l.Items.OfType<DevExpress.XtraLayout.LayoutControlItem>()).First(i => i.Text == rotulo).Control;

        /// <summary>The rows of the first list (grid or tree) of a window: its visible columns' texts.</summary>
        public static List<string> Linhas(Control tela)
        {
            foreach (var controle in Todos(tela))
            {
                if (controle is DevExpress.XtraGrid.GridControl grade && grade.MainView is GridView visao)
                {
                    var colunas = visao.Columns.Cast<GridColumn>().Where(c => c.Visible).ToList();
                    return Enumerable.Range(0, visao.DataRowCount).Select(i => string.Join(" | ", colunas.Select(c => visao.GetRowCellValue(i, c)))).ToList();
                }
                if (controle is TreeList arvore)
                {
                    var colunas = arvore.Columns.Cast<TreeListColumn>().Where(c => c.Visible).ToList();
                    var linhas = new List<string>();
                    void Visita(TreeListNode no) { linhas.Add(new string('>', no.Level) + string.Join(" | ", colunas.Select(c => no.GetDisplayText(c)))); foreach (TreeListNode f in no.Nodes) Visita(f); }
                    foreach (TreeListNode no in arvore.Nodes) Visita(no);
                    return linhas;
                }
            }
            return new List<string>();
        }

        static NpgsqlConnection Conexao()
        {
            var conexao = new NpgsqlConnection($"Host=127.0.0.1;Port=5432;Database={TestDatabase.Name};Username={TestDatabase.Role};Password={TestDatabase.Password}");
            conexao.Open();
            return conexao;
        }

        /// <summary>The first value of a query; @p0, @p1 ... take the arguments.</summary>
        public static object Sql(string sql, params object[] valores)
        {
            using (var conexao = Conexao())
            using (var comando = new NpgsqlCommand(sql, conexao))
            {
                for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("p" + i, valores[i]);
                return comando.ExecuteScalar();
            }
        }
    }
}
