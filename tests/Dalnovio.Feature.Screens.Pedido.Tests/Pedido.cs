// Shared by the Pedido screen tests: the login (behind the licence check, as the shell does it),
// the route's way of opening a browser (YodaLayoutViewDesigner.ShowBrowser into the MDI window),
// the rows a browser lists, and the registers the orders need that other pages keep (client,
// product with its billing item and offer, business type with its states).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Npgsql;
using TestSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovio.Feature.Screens.Pedido.Tests
{
    public static class Pedido
    {
        public const string Grupo = "6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01", Estabelecimento = "6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03";
        static Form parent;

        public static void Login()
        {
            if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession()?.User != null) return;
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(folder, "dalnovio.ini"), "[Conexao Default]\nProvider=PostgreSQL\nServidor=127.0.0.1\nDatabase=" + TestDatabase.Name + "\nPorta=5432\n");
            var manager = new DataBaseIniFileManager();
            manager.Init();
            Assert.NotNull(CoreApplicationAuthenticationController.Validate("ADMIN", "admin", manager.GetModel(0), true));
        }

        public static object Sql(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection($"Host=127.0.0.1;Port=5432;Database={TestDatabase.Name};Username={TestDatabase.Role};Password={TestDatabase.Password}"))
            {
                conn.Open();
                using (var command = new NpgsqlCommand(sql, conn))
                {
                    for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    var result = command.ExecuteScalar();
                    return result is DBNull ? null : result;
                }
            }
        }

        public static void Pump(int ms = 300)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); System.Threading.Thread.Sleep(20); } while (DateTime.Now < end);
        }

        /// <summary>Opens the browser as its ribbon route does and waits for its rows.</summary>
        public static Form Open<TBrowser>() where TBrowser : IYodaViewBrowser, new()
        {
            Login();
            if (parent == null) { parent = new Form { IsMdiContainer = true, Width = 1280, Height = 900 }; parent.Show(); }
            foreach (var child in parent.MdiChildren) child.Close();
            YodaLayoutViewDesigner.ShowBrowser<TBrowser>(parent, YodaViewLayoutMode.Web);
            var form = parent.MdiChildren.Last();
            for (int i = 0; i < 50 && Grid(form) != null && Grid(form).Rows.Count == 0; i++) Pump(100);
            return form;
        }

        public static DataGridView Grid(Control form) => All(form).OfType<DataGridView>().FirstOrDefault();

        /// <summary>The rows the browser lists, each as its cells' texts joined by " | ".</summary>
        public static List<string> Rows(Control form) =>
            Grid(form).Rows.Cast<DataGridViewRow>().Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.FormattedValue)))).ToList();

        public static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public static string Codigo() => Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();

        /// <summary>A business type of the session's group with its three states (sequence, closing, cancellation).</summary>
        public static AreaNegocioEntity AreaNegocio()
        {
            Login();
            var area = new AreaNegocioEntity { proposta_operacao = Guid.NewGuid(), codigo = Codigo(), descricao = "Locação", id_estabelecimento = new Guid(Estabelecimento) };
            Ok(new AreaNegocioController().Insert(area));
            var estados = new AreaNegocioEstadoController();
            foreach (var (nome, tipo, ordem) in new[] { ("Em aberto", TipoEstadoNegocio.Sequencia, 1), ("Processado", TipoEstadoNegocio.Fechamento, 2), ("Cancelado", TipoEstadoNegocio.Cancelamento, 3) })
                Ok(estados.Insert(new AreaNegocioEstadoEntity { negociooperacaoestado = Guid.NewGuid(), negociooperacao = area.proposta_operacao, nome = nome, tipo = tipo, ordem = ordem }));
            return area;
        }

        /// <summary>A client of the group's client set (as the Parceiros screens keep one).</summary>
        public static Guid Cliente(string nome = "Cliente Pedido")
        {
            var id = Guid.NewGuid();
            Sql("INSERT INTO ns.pessoas (id, pessoa, nome, nomefantasia, email, bloqueado, contratounificadonacobranca, clienteativado) VALUES (@p0, @p1, @p2, @p2, 'cliente@example.com', false, false, 1)", id, Codigo(), nome);
            Sql("INSERT INTO ns.conjuntosclientes (conjunto, registro) SELECT conjunto, @p0 FROM ns.conjuntos WHERE cadastro = 6", id);
            return id;
        }

        /// <summary>A rental product of the group's sets (as the Produto screens keep one) with its billing item,
        /// and its offer holding that item in a catalogue of the group through the Oferta APIs. Returns (offer,
        /// billing item, catalogue).</summary>
        public static (Guid oferta, Guid item, Guid catalogo) Produto(string codigo)
        {
            Login();
            Guid produto = Guid.NewGuid(), item = Guid.NewGuid(), servico = Guid.NewGuid();
            Sql("INSERT INTO estoque.produtos (produto, codigo, especificacao, precovenda, locacao) VALUES (@p0, @p1, @p1, 0, true)", produto, codigo);
            Sql("INSERT INTO estoque.itens (id, produto) VALUES (@p0, @p1)", item, produto);
            Sql("INSERT INTO servicos.servicos (id, produto, servico, descricao, valor, geracobranca) VALUES (@p0, @p1, @p2, @p2, 0, 1)", servico, produto, "LOC-" + codigo);
            Sql("INSERT INTO ns.conjuntosprodutos (conjunto, registro) SELECT conjunto, @p0 FROM ns.conjuntos WHERE cadastro = 0", produto);
            Sql("INSERT INTO ns.conjuntosservicos (conjunto, registro) SELECT conjunto, @p0 FROM ns.conjuntos WHERE cadastro = 3", servico);
            var catalogo = new Dalnovio.Feature.Negocio.CatalogoOfertaEntity { catalogodeoferta = Guid.NewGuid(), codigo = codigo, descricao = "Catálogo " + codigo };
            Ok(new Dalnovio.Feature.Negocio.CatalogoOfertaController().Insert(catalogo));
            var oferta = new Dalnovio.Feature.Negocio.OfertaEntity { servicocatalogo = Guid.NewGuid(), codigo = codigo, descricao = codigo, catalogooferta = catalogo.catalogodeoferta, id_item = item };
            Ok(new Dalnovio.Feature.Negocio.OfertaController().Insert(oferta));
            Ok(new Dalnovio.Feature.Negocio.OfertaItemFaturamentoController().Insert(new Dalnovio.Feature.Negocio.OfertaItemFaturamentoEntity { servicocatalogoitem = Guid.NewGuid(), servicocatalogo = oferta.servicocatalogo, itemfaturamento = servico, quantidade = 1 }));
            return (oferta.servicocatalogo, servico, catalogo.catalogodeoferta);
        }

        /// <summary>Calls a method of a controller that Dalnovio.Feature keeps internal.</summary>
        public static Dalnovio.API.APIResultSet Call(string controller, string method, object entity)
        {
            var type = typeof(Dalnovio.Feature.Negocio.NegocioEntity).Assembly.GetType(controller);
            return (Dalnovio.API.APIResultSet)type.GetMethod(method).Invoke(Activator.CreateInstance(type, true), new[] { entity });
        }

        public static void Ok(Dalnovio.API.APIResultSet result) => Assert.True(result.Codigo == "OK", result.Mensagem);
    }
}
