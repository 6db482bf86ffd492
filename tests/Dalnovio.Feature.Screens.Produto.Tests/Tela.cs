// The Produto and Equipamento screens as the program shows them: a login (behind the licence
// check, through CoreApplicationAuthenticationController), a main window the routes open their
// screens in, the rows a screen lists once loaded, and plain SQL to look at what was saved.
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
        static Form janela;

        /// <summary>Logs in as ADMIN once, as the login form does.</summary>
        public static void Login()
        {
            if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession()?.User != null) return;
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dalnovio.ini"),
                "[Conexao Default]\nProvider=PostgreSQL\nServidor=127.0.0.1\nDatabase=" + TestDatabase.Name + "\nPorta=5432\n");
            var ini = new DataBaseIniFileManager();
            ini.Init();
            CoreApplicationAuthenticationController.Validate("ADMIN", "admin", ini.GetModel(0), true);
        }

        public static string Codigo(string prefixo) => prefixo + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();

        public static void Espera(int ms)
        {
            var relogio = Stopwatch.StartNew();
            while (relogio.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        /// <summary>The main window the routes open their screens in.</summary>
        public static Form Janela
        {
            get
            {
                if (janela == null) { janela = new Form { IsMdiContainer = true, Width = 1280, Height = 900 }; janela.Show(); }
                return janela;
            }
        }

        /// <summary>Runs a route's action on the main window and returns the screen once its list is
        /// loaded (its caption ends with the number of rows).</summary>
        public static Form Abre(Action<Control> rota)
        {
            foreach (var aberta in Janela.MdiChildren) aberta.Close();
            Login();
            rota(Janela);
            var relogio = Stopwatch.StartNew();
            Form tela = null;
            while (relogio.ElapsedMilliseconds < 30000)
            {
                Espera(200);
                tela = Janela.MdiChildren.LastOrDefault();
                if (tela != null && Regex.IsMatch(tela.Text, @"\(\d+\)$")) { Espera(500); return tela; }
            }
            throw new TimeoutException("A tela não carregou: " + tela?.Text);
        }

        public static IEnumerable<Control> Todos(Control raiz) => raiz.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Todos(c)));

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
