// YodaRepository<T>, the EF6 DbContext of every screen, on PostgreSQL through the EF6 provider
// registered in App.config: predicates of RetriveAll/RetriveOne, and writes through SaveChanges.
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Npgsql;
using TestSupport;
using Xunit;

namespace Dalnovio.Framework.Yoda.Tests
{
    /// <summary>
    /// Maps the table the constructor creates. The table's grupo column is not mapped, so it is
    /// filled only by its column default.
    /// </summary>
    [Table("yoda_teste_contrato", Schema = "public")]
    public class ContratoTeste : YodaEntity
    {
        [Key] public Guid contrato { get; set; }
        public string descricao { get; set; }
        public DateTime emissao { get; set; }
        public decimal valor { get; set; }
        public bool ativo { get; set; }
        public Guid? id_cidade { get; set; }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from the three seeded rows
    /// and Dispose drops the table afterwards.
    /// </summary>
    public class RepositoryTests : IDisposable
    {
        static readonly Guid A = new Guid("aaaaaaaa-0000-0000-0000-000000000001"), B = new Guid("aaaaaaaa-0000-0000-0000-000000000002"),
            C = new Guid("aaaaaaaa-0000-0000-0000-000000000003"), Cidade = new Guid("cccccccc-0000-0000-0000-000000000001");

        public RepositoryTests()
        {
            TestDatabase.Start();
            // The grupo default reads the ns.grupoempresarial setting; the second argument true
            // makes it return null instead of failing when the setting is absent.
            Exec(@"DROP TABLE IF EXISTS public.yoda_teste_contrato;
                CREATE TABLE public.yoda_teste_contrato (contrato uuid PRIMARY KEY, descricao varchar(60), emissao timestamp NOT NULL,
                  valor numeric(18,2) NOT NULL, ativo boolean NOT NULL, id_cidade uuid,
                  grupo text DEFAULT current_setting('ns.grupoempresarial', true));
                INSERT INTO public.yoda_teste_contrato (contrato, descricao, emissao, valor, ativo, id_cidade) VALUES
                  ('aaaaaaaa-0000-0000-0000-000000000001', 'Locação 10_A', '2024-03-01 10:00', 100.50, true, 'cccccccc-0000-0000-0000-000000000001'),
                  ('aaaaaaaa-0000-0000-0000-000000000002', 'Locação 10xA', '2024-04-15 08:30', 250.00, false, NULL),
                  ('aaaaaaaa-0000-0000-0000-000000000003', 'Venda', '2024-05-20 00:00', 99.99, true, NULL);");
        }

        public void Dispose() => Exec("DROP TABLE public.yoda_teste_contrato;");

        [Fact]
        public void RetriveAllTranslatesThePredicatesScreensUse()
        {
            var repository = new YodaRepository<ContratoTeste>();
            Guid id = B;
            // The underscore is a LIKE wildcard, but only A ("10_A") may match, not B ("10xA"), so
            // Contains must match it literally.
            string texto = "10_";
            DateTime desde = new DateTime(2024, 4, 1);
            decimal minimo = 100.50m;
            Guid? semCidade = null;

            Assert.Equal("Locação 10xA", repository.RetriveOne(x => x.contrato == id).descricao);
            Assert.Equal(new[] { A }, repository.RetriveAll(x => x.descricao.Contains(texto)).Select(x => x.contrato));
            // Rows with emissao on or after April 1 are B (April 15) and C (May 20); the true
            // argument orders by emissao descending, giving C then B.
            Assert.Equal(new[] { C, B }, repository.RetriveAll(x => x.emissao >= desde, x => x.emissao, true).Select(x => x.contrato));
            // The comparison is inclusive, so A's exact 100.50 counts and C's 99.99 does not;
            // ordered by descricao, giving A then B.
            Assert.Equal(new[] { A, B }, repository.RetriveAll(x => x.valor >= minimo, x => x.descricao).Select(x => x.contrato));
            Assert.Equal(new[] { A, C }, repository.RetriveAll(x => x.ativo == true, x => x.descricao).Select(x => x.contrato));
            Assert.Equal(new[] { B }, repository.RetriveAll(x => !x.ativo).Select(x => x.contrato));
            // A null literal and a null-valued variable must both select the rows without a city;
            // "Locação 10xA" sorts before "Venda".
            Assert.Equal(new[] { B, C }, repository.RetriveAll(x => x.id_cidade == null, x => x.descricao).Select(x => x.contrato));
            Assert.Equal(new[] { B, C }, repository.RetriveAll(x => x.id_cidade == semCidade, x => x.descricao).Select(x => x.contrato));
        }

        [Fact]
        public void InsertUpdateAndRemoveAreSavedInTheBusinessGroupSession()
        {
            var grupo = Guid.NewGuid();
            // Every connection the repository opens should report this new grupo; the finally
            // block resets the provider so later tests don't inherit it.
            SimpleSingleton<SessionContextSingleton>.GetInstance().GrupoEmpresarialProvider = () => grupo;
            try
            {
                var id = Guid.NewGuid();
                var emissao = new DateTime(2024, 6, 1, 14, 45, 30);
                var novo = new YodaRepository<ContratoTeste>().Insert(
                    new ContratoTeste { contrato = id, descricao = "Nova 'locação'", emissao = emissao, valor = 1234.56m, ativo = true });
                Assert.Equal(id, novo.contrato);

                var repository = new YodaRepository<ContratoTeste>();
                var lido = repository.RetriveOne(x => x.contrato == id);
                Assert.Equal(("Nova 'locação'", emissao, 1234.56m, true, (Guid?)null), (lido.descricao, lido.emissao, lido.valor, lido.ativo, lido.id_cidade));
                // The row's grupo must equal the provider's value, which the repository's session
                // has to pass through the ns.grupoempresarial setting.
                Assert.Equal(grupo.ToString(), Scalar("SELECT grupo FROM public.yoda_teste_contrato WHERE contrato = @id", id));

                lido.valor = 10m;
                lido.id_cidade = Cidade;
                // lido is tracked by this repository, so SaveChanges writes the changed valor and
                // id_cidade; a new repository then reads them back from the database.
                repository.SaveChanges();
                var alterado = new YodaRepository<ContratoTeste>().RetriveOne(x => x.contrato == id);
                Assert.Equal((10m, (Guid?)Cidade), (alterado.valor, alterado.id_cidade));

                repository.Set<ContratoTeste>().Remove(lido);
                repository.SaveChanges();
                // With the row removed, RetriveOne is expected to return null rather than throw.
                Assert.Null(new YodaRepository<ContratoTeste>().RetriveOne(x => x.contrato == id));
            }
            finally
            {
                SimpleSingleton<SessionContextSingleton>.GetInstance().GrupoEmpresarialProvider = null;
            }
        }

        static void Exec(string sql)
        {
            using (var conn = TestDatabase.Open())
            using (var cmd = new NpgsqlCommand(sql, conn)) cmd.ExecuteNonQuery();
        }

        static object Scalar(string sql, Guid id)
        {
            using (var conn = TestDatabase.Open())
            using (var cmd = new NpgsqlCommand(sql, conn))
            {
                // The id is bound as the @id parameter, not concatenated into the SQL text.
                cmd.Parameters.AddWithValue("id", id);
                return cmd.ExecuteScalar();
            }
        }
    }
}
