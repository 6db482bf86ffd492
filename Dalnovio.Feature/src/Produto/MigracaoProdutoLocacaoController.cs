/*
 * Prepares and runs the migration of products to locação by category, working directly against the
 * database connection. RetornarCategoriasComProdutos lists leaf categories that have products.
 * CarregarPrevia and ExecutarMigracao normalize the chosen category ids and call a locacoes
 * database function through ExecutarApiMigracaoDireta, which reads the function's mensagem as JSON
 * into an APIResultSet. The preview also parses that result's Mensagem into a
 * PreviaMigracaoPayload. Failures in the preview, execute and helper paths come back as an
 * APIResultSet with Codigo "ERRO"; the category listing does not catch exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Npgsql;
using NpgsqlTypes;
using Newtonsoft.Json;

namespace Dalnovio.Feature.Produto
{
    public class MigracaoProdutoLocacaoController
    {
        /// <summary>
        /// One category row for selection; selecionado is always false when built here.
        /// </summary>
        public class CategoriaMigracaoResumo
        {
            public bool selecionado { get; set; }
            public Guid categoriadeproduto { get; set; }
            public string codigo { get; set; }
            public string descricao { get; set; }
            public int quantidade_produtos { get; set; }
        }

        public class ProdutoMigracaoPrevia
        {
            public Guid produto { get; set; }
            public string codigo { get; set; }
            public string especificacao { get; set; }
            public Guid categoriadeproduto { get; set; }
            public string categoria { get; set; }
        }

        /// <summary>
        /// Shape of the JSON carried in the preview result's Mensagem. The constructor makes
        /// produtos an empty list rather than null.
        /// </summary>
        public class PreviaMigracaoPayload
        {
            public int total_categorias { get; set; }
            public int total_produtos { get; set; }
            public List<ProdutoMigracaoPrevia> produtos { get; set; }

            public PreviaMigracaoPayload()
            {
                produtos = new List<ProdutoMigracaoPrevia>();
            }
        }

        public List<CategoriaMigracaoResumo> RetornarCategoriasComProdutos()
        {
            // Only leaf categories qualify, meaning no other category names them as
            // categoriasuperior. For example, if A has a child B, A is excluded even when products
            // point at A directly. The inner join means categories without products drop out.
            var sql = @"select
                            cp.categoriadeproduto,
                            cp.codigo,
                            cp.descricao,
                            count(p.produto)::integer as quantidade_produtos
                        from estoque.categoriasdeprodutos cp
                        join estoque.produtos p on p.categoriadeproduto = cp.categoriadeproduto
                        where not exists (
                              select 1
                              from estoque.categoriasdeprodutos cp_filha
                              where cp_filha.categoriasuperior = cp.categoriadeproduto
                          )
                        group by cp.categoriadeproduto, cp.codigo, cp.descricao
                        having count(p.produto) > 0
                        order by cp.codigo, cp.descricao";

            // No parameters are passed. Each row is a list of column name/value pairs, read
            // through GetValue.
            var rows = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenDynamicSQL(sql, null);

            // A missing or unparseable column falls back to a default through ToGuid and ToInt, so
            // one odd row does not throw.
            return rows
                .Select(row => new CategoriaMigracaoResumo
                {
                    selecionado = false,
                    categoriadeproduto = ToGuid(GetValue(row, "categoriadeproduto")),
                    codigo = Convert.ToString(GetValue(row, "codigo")),
                    descricao = Convert.ToString(GetValue(row, "descricao")),
                    quantidade_produtos = ToInt(GetValue(row, "quantidade_produtos"))
                })
                .ToList();
        }

        public APIResultSet CarregarPrevia(IList<Guid> categoriasSelecionadas, out PreviaMigracaoPayload previa)
        {
            // previa is assigned before any return, so callers always get an instance with a
            // non-null produtos list, even on error.
            previa = new PreviaMigracaoPayload();

            var categorias = NormalizaCategorias(categoriasSelecionadas);
            if (categorias.Count == 0)
            {
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "Selecione ao menos uma categoria."
                };
            }

            var result = ExecutarApiMigracaoDireta("api_migracaoprodutoslocacaoprevia", categorias);
            if (result == null)
            {
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "Não foi possível carregar a prévia da migração."
                };
            }

            // A non-OK database result is passed back unchanged, and previa stays empty.
            if (!String.Equals(result.Codigo, "OK", StringComparison.OrdinalIgnoreCase))
            {
                return result;
            }

            if (String.IsNullOrWhiteSpace(result.Mensagem))
            {
                return result;
            }

            try
            {
                // If the JSON deserializes to null, the empty previa is kept. If the JSON has
                // "produtos": null, a fresh list is set below.
                var parsed = Newtonsoft.Json.JsonConvert.DeserializeObject<PreviaMigracaoPayload>(result.Mensagem);
                if (parsed != null)
                {
                    previa = parsed;
                }

                if (previa.produtos == null)
                {
                    previa.produtos = new List<ProdutoMigracaoPrevia>();
                }
            }
            catch (Exception ex)
            {
                // A Mensagem that cannot be parsed turns an OK database answer into ERRO, with the
                // parser's message appended.
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "Não foi possível interpretar a resposta da prévia: " + ex.Message
                };
            }

            return result;
        }

        public APIResultSet ExecutarMigracao(IList<Guid> categoriasSelecionadas)
        {
            var categorias = NormalizaCategorias(categoriasSelecionadas);
            if (categorias.Count == 0)
            {
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = "Selecione ao menos uma categoria."
                };
            }

            // Returns whatever the execution function reports, or the ERRO result built by the
            // helper.
            return ExecutarApiMigracaoDireta("api_migracaoprodutoslocacaoexecutar", categorias);
        }

        private static APIResultSet ExecutarApiMigracaoDireta(string funcaoApi, IList<Guid> categorias)
        {
            try
            {
                var conn = SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn();
                // Both callers pass fixed function names. The categories travel as a text
                // parameter that the SQL casts to uuid[], and the function result's mensagem field
                // is what OpenJsonSQL turns into an APIResultSet.
                var sql = String.Format("select (locacoes.{0}(@categorias::uuid[])).mensagem", funcaoApi);

                return conn.OpenJsonSQL<APIResultSet>(sql, new object[]
                {
                    conn.GetConstructor().GetParameter(MontarArrayCategorias(categorias), "@categorias", NpgsqlDbType.Text)
                });
            }
            catch (Exception ex)
            {
                return new APIResultSet
                {
                    Codigo = "ERRO",
                    Mensagem = ex.Message
                };
            }
        }

        /// <summary>
        /// Drops Guid.Empty entries and duplicates while keeping first-seen order. For example, [a,
        /// Empty, a, b] becomes [a, b], and null becomes an empty list, so callers can test Count.
        /// </summary>
        private static List<Guid> NormalizaCategorias(IList<Guid> categorias)
        {
            if (categorias == null)
            {
                return new List<Guid>();
            }

            return categorias
                .Where(x => x != Guid.Empty)
                .Distinct()
                .ToList();
        }

        private static string MontarArrayCategorias(IList<Guid> categorias)
        {
            // Builds a PostgreSQL array literal: two ids give "{id1,id2}", which the ::uuid[] cast
            // parses. Callers stop earlier on an empty list.
            return "{" + String.Join(",", categorias.Select(x => x.ToString())) + "}";
        }

        private static object GetValue(List<Tuple<string, object>> row, string fieldName)
        {
            // Column names match case-insensitively. A column missing from the row yields null.
            return row.FirstOrDefault(x => String.Equals(x.Item1, fieldName, StringComparison.OrdinalIgnoreCase))?.Item2;
        }

        private static Guid ToGuid(object value)
        {
            if (value == null)
            {
                return Guid.Empty;
            }

            Guid guid;
            // A value that is not a valid Guid falls back instead of throwing.
            return Guid.TryParse(value.ToString(), out guid) ? guid : Guid.Empty;
        }

        private static int ToInt(object value)
        {
            if (value == null)
            {
                return 0;
            }

            int number;
            // Non-numeric text falls back to 0 instead of throwing.
            return Int32.TryParse(value.ToString(), out number) ? number : 0;
        }
    }
}
