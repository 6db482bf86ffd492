/*
 * Loads and changes asset records. A read goes through the base controller and then a repository
 * lookup that picks the asset's current rental version. Insert, update, delete and availability
 * changes each have the entity build an API request, which a fresh APIController runs and then
 * disposes. Two raw SQL reads sit beside these: one lists categories from a database function for
 * one establishment, and the other lists assets whose establishment differs from that of their
 * stock location, mapping each row into InfoAtivo by column name.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.Yoda;
using NpgsqlTypes;

#endregion

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoController : YodaController<BaseAtivoEntity>
    {
        /// <summary>
        /// Assigned anew on every RetriveByID call and read nowhere else in this class.
        /// </summary>
        YodaRepository<LocacoesAtivoEntity> AtivoRepository { get; set; }

        public override BaseAtivoEntity RetriveByID(BaseAtivoEntity a_entity)
        {
          
            a_entity = base.RetriveByID(a_entity);

            // When the base lookup finds no record, null goes back to the caller and the version
            // query is skipped.
            if (a_entity == null) return a_entity;

            AtivoRepository = new YodaRepository<LocacoesAtivoEntity>(false);
            // Takes the first of this asset's LocacoesAtivoEntity rows ordered by data_cadastro,
            // with the third argument setting the direction, or null when the asset has no
            // versions.
            a_entity.VersaoAtivoAtual = AtivoRepository.RetriveAll(x => x.objetoservicobase_id == a_entity.objetoservicobase, x => x.data_cadastro, true).FirstOrDefault();

            if (a_entity.VersaoAtivoAtual != null)
            {
                // A first version that is Inativo counts as no current version, so callers see
                // null both when no version exists and when that one is inactive; later rows in
                // the ordering are not checked.
                if (a_entity.VersaoAtivoAtual.situacao == LocacoesAtivoSituacao.Inativo)
                {
                    a_entity.VersaoAtivoAtual = null;
                }
            }

            return a_entity;
        }

        /// <summary>
        /// Returns the API result unchanged; nothing is written locally here.
        /// </summary>
        public APIResultSet Insert(BaseAtivoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToBaseAtivoNovoAPI());
            }
        }

        public APIResultSet Update(BaseAtivoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToBaseAtivoAlterarAPI());
            }
        }


        public APIResultSet Delete(BaseAtivoEntity a_entity)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserToBaseAtivoExcluirAPI());
            }
        }

        /// <summary>
        /// inativar is passed straight to the entity's parser, which builds the availability-change
        /// request; the API result is returned as is.
        /// </summary>
        public APIResultSet TornarIndisponivel(BaseAtivoEntity a_entity, bool inativar)
        {
            using (APIController l_control = new APIController())
            {
                return l_control.ExecuteAPI(a_entity.ParserTobaseAltivoAlterarDisponibilidade(inativar));
            }
        }

        /// <summary>
        /// The column list comes from the adapter for CategoriaProdutoAtivoEntity and the rows from
        /// locacoes.retorna_saldo_disponivel_ativo for the given establishment. DISTINCT drops
        /// repeated rows before they are ordered by codigo.
        /// </summary>
        internal object RetornaListagemCategorias(Guid id_estabelecimento)
        {
            var l_DTO = new YodaViewDTO<CategoriaProdutoAtivoEntity>();
            var l_YodaSqlConstructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();
            var l_yodaSQLConstrutorPostgreSQLAdapter = new YodaSQLConstrutorPostgreSQLAdapter();
            string l_campos_categoria_ativo = l_yodaSQLConstrutorPostgreSQLAdapter.ReturnField<CategoriaProdutoAtivoEntity>(l_DTO);
         
            // The establishment id is written into the SQL text through ToQuotedStr instead of
            // being passed as a parameter.
            string l_query = " SELECT DISTINCT " + l_campos_categoria_ativo + " FROM locacoes.retorna_saldo_disponivel_ativo(" + id_estabelecimento.ToQuotedStr() + ") t1 "+
                " ORDER BY t1.codigo ;";
            var l_result = l_YodaSqlConstructor.ExecSQL(l_query);
            var l_list = l_result.ParserFromReader(l_DTO);
            return l_list;
        }

        /// <summary>
        /// Text-only row for one asset from AtivosComEstadoInconsistente; SetAttr fills it one
        /// column at a time.
        /// </summary>
        public class InfoAtivo
        {
            public string Estabelecimento { get; set; }
            public string EstabelecimentoLocalDeEstoque { get; set; }
            public string LocalDeEstoque { get; set; }
            public string IdLocalDeEstoque { get; set; }
            public string NumeroSerie { get; set; }
            public string Codigo { get; set; }
            public string Produto { get; set; }

            public void SetAttr(string attr, string value)
            {
                // Keys match the column names and aliases in the SELECT of
                // AtivosComEstadoInconsistente. An unknown name is ignored, so renaming an alias
                // there leaves the matching property null.
                switch (attr)
                {
                    case "estabelecimento_local_de_estoque":
                        EstabelecimentoLocalDeEstoque = value;
                        break;
                    case "estabelecimento_ativo":
                        Estabelecimento = value;
                        break;
                    case "local_de_estoque":
                        LocalDeEstoque = value;
                        break;
                    // localdeestoque is the raw id column of the stock location, while
                    // local_de_estoque is the "codigo - nome" label built in SQL.
                    case "localdeestoque":
                        IdLocalDeEstoque = value;
                        break;
                    case "codigo":
                        Codigo = value;
                        break;
                    case "numero_serie":
                        NumeroSerie = value;
                        break;
                    case "produto":
                        Produto = value;
                        break;
                }
            }
        }

        /// <summary>
        /// The SELECT is assembled from two arrays: the columns are joined with ", " and the
        /// FROM/JOIN/WHERE pieces with spaces. Because the filter uses &lt;&gt;, rows where either
        /// establishment id is null are not returned. The LEFT JOINs with COALESCE put
        /// '&lt;vazio&gt;' into a label when no establishment row matches.
        /// </summary>
        public IEnumerable<InfoAtivo> AtivosComEstadoInconsistente()
        {
            return SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL($@"SELECT {string.Join(", ", new string[] {
              "ativo.codigo",
              "ativo.numero_serie",
              "le.localdeestoque",
              "p.codigo || ' - ' || p.especificacao AS produto",
              "le.codigo || ' - ' || le.nome AS local_de_estoque",
              "COALESCE(est_ativo.codigo, '<vazio>') || ' - ' || COALESCE(est_ativo.descricao, '<vazio>') AS estabelecimento_ativo",
              "COALESCE(est_le.codigo, '<vazio>') || ' - ' || COALESCE(est_le.descricao, '<vazio>') AS estabelecimento_local_de_estoque"
            })} {string.Join(" ", new string[] {
              "FROM servicos.objetosservicosbase ativo",
              "JOIN estoque.locaisdeestoques le",
              "ON le.localdeestoque = ativo.localdeestoque",
              "LEFT JOIN ns.estabelecimentos est_ativo",
              "ON est_ativo.estabelecimento = ativo.estabelecimento",
              "LEFT JOIN ns.estabelecimentos est_le",
              "ON est_le.estabelecimento = le.estabelecimento",
              "JOIN estoque.produtos p",
              "ON p.produto = ativo.produto",
              "WHERE(ativo.estabelecimento <> le.estabelecimento)"
            })}")
            .Select(row =>
            {
                // Each row is a sequence of (column, value) pairs folded into one new InfoAtivo,
                // with every value turned to text by ToString. Select is deferred, so this mapping
                // runs when the caller enumerates the result.
                return row.Aggregate(new InfoAtivo(), (info, t) =>
                {
                    info.SetAttr(t.Item1, t.Item2.ToString());
                    return info;
                });
            });
        }
    }
}
