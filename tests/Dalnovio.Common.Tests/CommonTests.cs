/*
 * Unit and database tests of the common library: CPF and CNPJ check digits, the password encoding,
 * enum descriptions, the image sets, the dalnovio.ini reader, the SQL adapter and the API
 * controller. The database tests get their adapter or connection from TestDatabase. They create
 * their types, tables and functions in pg_temp or inside an uncommitted transaction, so nothing
 * outlives the connection. The assembly attribute turns off parallel runs, so tests that share the
 * ini file in the base directory or the database never overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Npgsql;
using TestSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovio.Common.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void CpfAndCnpjCheckDigits()
        {
            // The check digits follow from the first nine digits. Changing the last digit from 5
            // to 4 must fail, and an empty string is not a CPF.
            Assert.True(MiscelaniaValida.IsCpf("529.982.247-25"));
            Assert.False(MiscelaniaValida.IsCpf("529.982.247-24"));
            Assert.False(MiscelaniaValida.IsCpf(""));
            // A CNPJ whose last check digit is off by one fails, and null returns false instead of
            // throwing.
            Assert.True(MiscelaniaValida.IsCnpj("11.222.333/0001-81"));
            Assert.False(MiscelaniaValida.IsCnpj("11.222.333/0001-80"));
            Assert.False(MiscelaniaValida.IsCnpj(null));
        }

        [Fact]
        public void PasswordEncodingRoundTrip()
        {
            var encoded = MiscelaniaCriprografia.Codificar("admin");
            // The encoded form is pinned exactly, so any change to Codificar shows up here before
            // it changes what Descodificar has to read back.
            Assert.Equal("422747-357911-127718-22577-317430-285343-1331-1000-", encoded);
            Assert.Equal("admin", MiscelaniaCriprografia.Descodificar(encoded));
        }

        /// <summary>
        /// Private enum whose only member carries a Description attribute, read back through the
        /// GetEnumDescription extension.
        /// </summary>
        private enum Cor { [System.ComponentModel.Description("Azul claro")] Azul }

        [Fact]
        public void EnumDescriptionAsExtension() => Assert.Equal("Azul claro", Cor.Azul.GetEnumDescription());
    }

    public class ResourceTests
    {
        [Fact]
        public void EachImageSetHandsOutImages()
        {
            // The widths pin the size of each set: 32 for the feature icons, 58 for the edit
            // view's large list and 16 for the browser list. Index 14 checks that the browser list
            // holds at least fifteen images.
            var images = ResourceImage.GetInstance();
            Assert.Equal(32, images.Feature().Login().Width);
            Assert.NotNull(images.GetViewBrowser().ic_viewLayout.Images[14]);
            Assert.Equal(58, images.ViewEdit().ic_viewLayout58.Images[0].Width);
            Assert.NotNull(images.ViewForm().ic_systens.Images[0]);
            Assert.Equal(16, images.GetViewBrowser().ic_viewLayout.Images[0].Width);
        }
    }

    public class DatabaseTests
    {
        /// <summary>
        /// The reader looks for dalnovio.ini in the base directory, so the tests write and delete
        /// it there. A trailing slash is trimmed before the name is appended.
        /// </summary>
        private static string IniPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/dalnovio.ini";

        [Fact]
        public void IniFileWithTwoConnections()
        {
            // The second section has no Provider line. It is still read as model 1, with its port
            // parsed as a number and its Vertical value kept.
            File.WriteAllLines(IniPath, new[] {
                "[Conexao Default]", "Provider=PostgreSQL", "Servidor=127.0.0.1", "Database=dalnovio", "Porta=5432",
                "[Conexao Default 2]", "Servidor=db.local", "Database=outra", "Porta=5433", "Vertical=locacoes" });
            try
            {
                var ini = new DataBaseIniFileManager();
                Assert.True(ini.Init());
                Assert.Equal("127.0.0.1", ini.GetModel(0).Server);
                Assert.Equal(5433, ini.GetModel(1).Port);
                Assert.Equal("locacoes", ini.GetModel(1).Vertical);
                // Lookup by database name gives the index in file order: outra is in the second
                // section, so its index is 1.
                Assert.Equal(1, ini.getIndexByDataBaseName("outra"));
            }
            finally { File.Delete(IniPath); }
        }

        [Fact]
        public void MissingIniFileIsReported()
        {
            // Deleted first so that Init finds no file and shows a message box, which Dialogs.Run
            // closes and whose text it collects.
            File.Delete(IniPath);
            // Starts as true, so the assertion proves that Init returned false and not that the
            // lambda never ran.
            bool ok = true;
            var seen = Dialogs.Run(() => ok = new DataBaseIniFileManager().Init());
            Assert.False(ok);
            Assert.Contains(seen, s => s.Contains("dalnovio.ini não foi encontrado"));
        }

        [Fact]
        public void DynamicAndJsonQueries()
        {
            var adapter = TestDatabase.Start();
            // generate_series gives two rows. In the second, x = 2, so column t is null. Each row
            // is a list of name/value pairs, so rows[1][1] is the pair ("t", null).
            var rows = adapter.OpenDynamicSQL("select x as n, case when x = 2 then null else 'v' || x end as t from generate_series(1, 2) x");
            Assert.Equal(2, rows.Count);
            Assert.Equal("t", rows[1][1].Item1);
            Assert.Null(rows[1][1].Item2);
            var json = adapter.OpenJsonSQL<APIResultSet>("select '{\"Codigo\":\"OK\",\"Mensagem\":\"m\"}'::text");
            Assert.Equal("m", json.Mensagem);
            // Two rows where one JSON object is expected make OpenJsonSQL throw a plain Exception;
            // Assert.Throws checks that exact type.
            Assert.Throws<Exception>(() => adapter.OpenJsonSQL<APIResultSet>("select '{}'::text from generate_series(1, 2)"));
        }

        [Fact]
        public void StatementsOnTheCallersTransaction()
        {
            var adapter = TestDatabase.Start();
            // The caller's connection and transaction are handed to OpenSQL, so the temp table and
            // the insert are visible to the count on that same transaction. Nothing is committed,
            // so disposing the transaction rolls it back.
            using (var conn = TestDatabase.Open())
            using (var tx = conn.BeginTransaction())
            {
                adapter.OpenSQL("create temp table t (n int)", null, conn, tx);
                adapter.OpenSQL("insert into t values (1)", null, conn, tx);
                // count(*) comes back as a bigint, hence 1L.
                Assert.Equal(1L, new NpgsqlCommand("select count(*) from t", conn, tx).ExecuteScalar());
            }
        }
    }

    /// <summary>
    /// The test itself creates a function under this schema and name, pg_temp.api_teste, for the
    /// controller to call.
    /// </summary>
    [API("pg_temp", "api_teste")]
    public class TesteAPI : APIModel
    {
        /// <summary>
        /// The property names match the fields of the pg_temp.teste composite type that the test
        /// creates.
        /// </summary>
        public string nome { get; set; }
        public int quantidade { get; set; }
    }

    public class TesteItem
    {
        public string nome { get; set; }
    }

    [API("pg_temp", "api_lista")]
    public class ListaAPI : APIModel
    {
        public string nome { get; set; }
        /// <summary>
        /// Left null in the test. The function counts the array with coalesce to 0, so a missing
        /// list gives the message "Pedido 0".
        /// </summary>
        public List<TesteItem> itens { get; set; }
    }

    public class ApiTests
    {
        [Fact]
        public void ExecuteApiWithoutItsList()
        {
            using (var conn = TestDatabase.Open())
            {
                // The types and the function live in pg_temp, so only this connection sees them.
                // The function returns the ns.api_resultado row type wrapping the JSON result.
                new NpgsqlCommand(@"create type pg_temp.item as (nome text);
                    create type pg_temp.lista as (nome text, itens pg_temp.item[]);
                    create function pg_temp.api_lista(p pg_temp.lista) returns ns.api_resultado language sql as $$
                      select row(json_build_object('Codigo', 'OK', 'Mensagem', p.nome || ' ' || coalesce(array_length(p.itens, 1), 0)))::ns.api_resultado $$;", conn).ExecuteNonQuery();
                // The transaction is begun on the same connection, the only session that can see
                // the pg_temp objects created just above.
                var ok = new APIController(conn, conn.BeginTransaction()).ExecuteAPI(new ListaAPI { nome = "Pedido" });
                Assert.Equal("Pedido 0", ok.Mensagem);
            }
        }


        [Fact]
        public void ExecuteApiReadsMensagem()
        {
            using (var conn = TestDatabase.Open())
            {
                new NpgsqlCommand(@"create type pg_temp.teste as (nome text, quantidade int);
                    create function pg_temp.api_teste(p pg_temp.teste) returns ns.api_resultado language sql as $$
                      select row(case when p.quantidade > 0
                        then json_build_object('Codigo', 'OK', 'Mensagem', p.nome || ' x' || p.quantidade)
                        else json_build_object('Codigo', 'ERRO', 'Mensagem', 'Quantidade inválida') end)::ns.api_resultado $$;", conn).ExecuteNonQuery();
                var api = new APIController(conn, conn.BeginTransaction());
                // The name holds a comma, and it comes back intact in "Caixa, grande x3".
                var ok = api.ExecuteAPI(new TesteAPI { nome = "Caixa, grande", quantidade = 3 });
                Assert.Equal("OK", ok.Codigo);
                Assert.Equal("Caixa, grande x3", ok.Mensagem);
                // quantidade 0 takes the function's else branch, which comes back as a result with
                // Codigo ERRO and not as an exception.
                var erro = api.ExecuteAPI(new TesteAPI { nome = "Caixa", quantidade = 0 });
                Assert.Equal("ERRO", erro.Codigo);
            }
        }
    }
}
