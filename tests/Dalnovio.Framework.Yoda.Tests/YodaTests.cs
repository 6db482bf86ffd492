// The Yoda framework's browser: the SQL it builds from entity attributes, a page it reads from
// PostgreSQL, and the validator of its edit views.
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraLayout;
using Npgsql;
using TestSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovio.Framework.Yoda.Tests
{
    /// <summary>
    /// Maps yoda_teste_cidade. Its nome is shown under the caption "Cidade".
    /// </summary>
    [Table("yoda_teste_cidade", Schema = "public")]
    public class CidadeTeste : YodaEntity
    {
        [Key] public Guid cidade { get; set; }
        [YodaViewDisplay("Cidade")] public string nome { get; set; }
    }

    /// <summary>
    /// The default order is nome, then the key cliente. The key breaks ties between equal names, so
    /// the next-page comparison on (t1.nome, t1.cliente) asserted in the first test always has a
    /// single place to resume from.
    /// </summary>
    [Table("yoda_teste_cliente", Schema = "public")]
    [YodaViewOrderBy("Nome", new[] { "nome", "cliente" }, Default = true)]
    public class ClienteTeste : YodaEntity
    {
        [Key] public Guid cliente { get; set; }
        [YodaViewDisplay("Nome"), YodaViewFiltered] public string nome { get; set; }
        public Guid? id_cidade { get; set; }
        // The left join keeps clients with a null id_cidade, such as Carla in the PostgreSQL test.
        // She still comes back with a Cidade object, whose nome is null.
        [ForeignKey("id_cidade"), YodaViewForeignKeyDisplay("Cidade", "nome"), YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual CidadeTeste Cidade { get; set; }
    }

    /// <summary>
    /// The default order is data descending, then local ascending. Because the two directions
    /// differ, one row-value "&gt;" comparison over (data, local) would not express this order, and
    /// the mixed-direction test checks its next page against real rows.
    /// </summary>
    [Table("yoda_teste_evento", Schema = "public")]
    [YodaViewOrderBy("Por Data", new[] { "data", "local" }, new[] { YodaViewOrderByDirection.Desc, YodaViewOrderByDirection.Asc }, Default = true)]
    public class EventoTeste : YodaEntity
    {
        [Key] public Guid evento { get; set; }
        public DateTime data { get; set; }
        [YodaViewDisplay("Local")] public string local { get; set; }
    }

    public class BrowserTests
    {
        /// <summary>
        /// Returns a first-page DTO. Tests that want the next page call SetFirstPage(false) and
        /// then ChangeContext with the last row shown.
        /// </summary>
        private static YodaViewDTO<ClienteTeste> NewDto()
        {
            var dto = new YodaViewDTO<ClienteTeste>();
            dto.Init();
            dto.SetFirstPage(true);
            return dto;
        }

        [Fact]
        public void PageSqlJoinsFiltersSearchesPagesAndOrders()
        {
            var dto = NewDto();
            // Single throws unless exactly one filter field is bound to nome; nome is the only
            // property marked YodaViewFiltered.
            dto.FieldsForFilter.Single(f => f.Property == "nome").FilterValue = "An";
            dto.ChangeTextToSearch("D'Ávila");
            // Together with ChangeContext, this makes the context row's order values (nome "Beto",
            // cliente last) the exclusive lower bound of the page.
            dto.SetFirstPage(false);
            var last = Guid.NewGuid();
            dto.ChangeContext(new ClienteTeste { nome = "Beto", cliente = last });

            // The 200 passed in here is the page size, and it becomes the trailing LIMIT.
            var sql = new YodaSQLConstrutorPostgreSQLAdapter().GetSQLForBrowserPage(dto, 200);

            // The base table gets alias t1 and the joined city t2. Joined columns are selected
            // under quoted names such as "t2.nome".
            Assert.Contains("FROM public.yoda_teste_cliente AS t1", sql);
            Assert.Contains("t2.nome AS \"t2.nome\"", sql);
            Assert.Contains("Left JOIN public.yoda_teste_cidade AS t2 ON (t1.id_cidade = t2.cidade)", sql);
            Assert.Contains($"( t1.nome, t1.cliente) > ( 'Beto', '{last}')", sql);
            // The filter value "An" is matched as a substring, without regard to case, against
            // nome cast to VARCHAR.
            Assert.Contains("((t1.nome)::VARCHAR ILIKE ('%An%'))", sql);
            // The search text's apostrophe is doubled inside the SQL literal, so "D'Ávila" appears
            // as 'D''Ávila'.
            Assert.Contains("ILIKE ('%D''Ávila%')", sql);
            Assert.Contains("ORDER BY t1.nome ASC , t1.cliente ASC", sql);
            Assert.EndsWith("LIMIT 200", sql);
        }

        [Fact]
        public void PagesAreReadFromPostgreSqlInOrderWithTheirJoins()
        {
            TestDatabase.Start();
            // The PostgreSQL adapter is registered in the shared singleton before any repository
            // call. Each database test sets it itself.
            SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().SetConstructor(new YodaSQLConstrutorPostgreSQLAdapter());
            using (var conn = TestDatabase.Open())
            {
                // Dropping the tables first means leftovers from an interrupted run cannot make
                // CREATE fail. Of the three clients, only Carla has no city.
                Exec(conn, @"DROP TABLE IF EXISTS public.yoda_teste_cliente; DROP TABLE IF EXISTS public.yoda_teste_cidade;
                    CREATE TABLE public.yoda_teste_cidade (cidade uuid PRIMARY KEY, nome text);
                    CREATE TABLE public.yoda_teste_cliente (cliente uuid PRIMARY KEY, nome text, id_cidade uuid REFERENCES public.yoda_teste_cidade);
                    INSERT INTO public.yoda_teste_cidade VALUES ('11111111-1111-1111-1111-111111111111', 'Recife');
                    INSERT INTO public.yoda_teste_cliente VALUES
                      ('22222222-2222-2222-2222-222222222222', 'Carla', NULL),
                      ('33333333-3333-3333-3333-333333333333', 'Ana', '11111111-1111-1111-1111-111111111111'),
                      ('44444444-4444-4444-4444-444444444444', 'Bruno', '11111111-1111-1111-1111-111111111111');");
            }
            // The finally block drops the tables even when an assertion fails.
            try
            {
                var dto = NewDto();
                var repository = new YodaRepository<ClienteTeste>();
                // With a page size of 2 and the nome order, the first page is Ana and Bruno.
                // ResultSetCount is 3 because it counts every matching row, not just the page.
                var first = repository.RetrivePage(dto, 2);
                Assert.Equal(new[] { "Ana", "Bruno" }, first.ResultSet.Select(c => c.nome));
                Assert.Equal("Recife", first.ResultSet[0].Cidade.nome);
                Assert.Equal(3, first.ResultSetCount);

                dto.SetFirstPage(false);
                // With Bruno as context, the next page holds only the rows after ("Bruno", his
                // key), which leaves Carla alone.
                dto.ChangeContext(first.ResultSet.Last());
                var next = repository.RetrivePage(dto, 2).ResultSet;
                Assert.Equal("Carla", next.Single().nome);
                Assert.Null(next.Single().Cidade.nome);

                // Going back to the first page drops the context. The search "RUN" matches only
                // Bruno, because ILIKE ignores case.
                dto.SetFirstPage(true);
                dto.ChangeTextToSearch("RUN");
                Assert.Equal("Bruno", repository.RetrivePage(dto, 2).ResultSet.Single().nome);
            }
            finally
            {
                using (var conn = TestDatabase.Open())
                    Exec(conn, "DROP TABLE public.yoda_teste_cliente; DROP TABLE public.yoda_teste_cidade;");
            }
        }

        [Fact]
        public void NextPageOfAMixedDirectionOrderKeepsTheRemainingRows()
        {
            TestDatabase.Start();
            SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().SetConstructor(new YodaSQLConstrutorPostgreSQLAdapter());
            using (var conn = TestDatabase.Open())
                Exec(conn, @"DROP TABLE IF EXISTS public.yoda_teste_evento;
                    CREATE TABLE public.yoda_teste_evento (evento uuid PRIMARY KEY, data timestamp, local text);
                    INSERT INTO public.yoda_teste_evento VALUES
                      (gen_random_uuid(), '2024-05-02', 'B'), (gen_random_uuid(), '2024-05-01', 'C'),
                      (gen_random_uuid(), '2024-05-02', 'A'), (gen_random_uuid(), '2024-05-01', 'A');");
            try
            {
                var dto = new YodaViewDTO<EventoTeste>();
                dto.Init();
                dto.SetFirstPage(true);
                var repository = new YodaRepository<EventoTeste>();
                var first = repository.RetrivePage(dto, 2).ResultSet;
                // Data descending puts day 2 first, and local ascending gives A, then B.
                Assert.Equal(new[] { "A", "B" }, first.Select(e => e.local));

                dto.SetFirstPage(false);
                dto.ChangeContext(first.Last());
                // After (day 2, "B"), the remaining rows are day 1's A and C, in that order. A
                // page that lost either of them would fail here.
                var next = repository.RetrivePage(dto, 2).ResultSet;
                Assert.Equal(new[] { ("A", 1), ("C", 1) }, next.Select(e => (e.local, e.data.Day)));
            }
            finally
            {
                using (var conn = TestDatabase.Open())
                    Exec(conn, "DROP TABLE public.yoda_teste_evento;");
            }
        }

        private static void Exec(NpgsqlConnection conn, string sql)
        {
            using (var cmd = new NpgsqlCommand(sql, conn)) cmd.ExecuteNonQuery();
        }
    }

    public class ValidatorTests
    {
        [Fact]
        public void EmptyMandatoryFieldIsRejectedOnItsEditor()
        {
            // The layout places the editor and labels it "Nome". The casts below rely on its
            // LayoutControlItem being reachable through the editor's Tag.
            var layout = new TableLayoutControlDesigner(1);
            var nome = LayoutControlComponentDesigner.TextEdit().Create();
            layout.GetRow().NewItem(nome, 1, 12, 1).SetItemText("Nome");
            var validator = new YodaValidator<ClienteTeste>();
            // The predicate returns true for an invalid entity, so an empty or null nome is
            // rejected with this message.
            validator.Push(nome, c => string.IsNullOrEmpty(c.nome), "Informe o nome.");

            var rejected = validator.Validate(new ClienteTeste { nome = "" });
            Assert.False(rejected.Valid);
            Assert.Equal("Informe o nome.", rejected.Errors.Single().Message);
            // A rejection shows up on the editor in two ways: as the layout item's tooltip and as
            // a red border.
            Assert.Equal("Informe o nome.", ((LayoutControlItem)nome.Tag).OptionsToolTip.ToolTip);
            Assert.Equal(System.Drawing.Color.Red, nome.Properties.Appearance.BorderColor);

            // A valid entity clears the tooltip back to an empty string; the border is not
            // checked.
            Assert.True(validator.Validate(new ClienteTeste { nome = "Ana" }).Valid);
            Assert.Equal(string.Empty, ((LayoutControlItem)nome.Tag).OptionsToolTip.ToolTip);
        }
    }
}
