/*
 * Loads, writes and queries client records. RetriveByID reads the client and then attaches its
 * principal, delivery and billing addresses. Insert, Update, Delete and GerarPaciente turn the
 * entity into an API model and run it through APIController.ExecuteAPI. Update checks permission
 * first, and Insert normalizes default addresses after it succeeds. The remaining queries send raw
 * SQL through the shared SQL constructor singleton. They map rows into entities with
 * ParserFromReader, or take the first column of each row as a Guid.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Feature.Participante
{
    public class ClienteController : YodaController<ClienteEntity>
    {

        /// <summary>
        /// Returns the first address of the requested type, or a new empty EnderecoEntity when none
        /// matches, so the address properties are never left null by this step. For example, a list
        /// holding only a Cobranca address yields empty objects for Principal and Entrega.
        /// </summary>
        private EnderecoEntity GetEndereco(TipoEndereco a_tipo, List<EnderecoEntity> a_list)
        {
            if (a_list.Exists(x => x.tipoendereco == a_tipo)) return a_list.Where(x => x.tipoendereco == a_tipo).First();
            else return new EnderecoEntity();
        }


        public override ClienteEntity RetriveByID(ClienteEntity a_entity)
        {
            a_entity = base.RetriveByID(a_entity);

            // A missing client is returned as null before any address lookup runs.
            if (a_entity == null) return a_entity; //retorno

            var enderecoRepository = new YodaRepository<EnderecoEntity>(false); 

            // Reads every address whose id_pessoa equals the client's id, in one query for all
            // three address types.
            var listEndereco = enderecoRepository.RetriveAll(x => x.id_pessoa == a_entity.id, null,false);

            // When the repository returns null, the address properties keep whatever the base
            // lookup left in them.
            if (listEndereco != null)
            {
                a_entity.EnderecoPrincipal = GetEndereco(TipoEndereco.Principal, listEndereco);
                a_entity.EnderecoEntrega = GetEndereco(TipoEndereco.Entrega, listEndereco);
                a_entity.EnderecoCobranca = GetEndereco(TipoEndereco.Cobranca, listEndereco);
            }

            return a_entity;
        }


        /// <summary>
        /// The API's Mensagem is taken as the new client's id only when there is no error and it
        /// parses as a Guid. Only then does EnderecoController.NormalizarEnderecoPadrao run for
        /// that id. In every case the API result is returned unchanged.
        /// </summary>
        public APIResultSet Insert(ClienteEntity a_entity)
        {
            using (var apiController = new APIController())
            {
                var result = apiController.ExecuteAPI(a_entity.ParserToClienteNovoAPI());
                var guid = Guid.Empty;
                if (!result.HasError() && Guid.TryParse(result.Mensagem, out guid))
                {
                    new EnderecoController().NormalizarEnderecoPadrao(guid);
                }
                return result;
            }
        }


        /// <summary>
        /// Without the Parceiros/Alterar permission, the method returns the message from
        /// MensagemEdicaoAPI and never calls the API.
        /// </summary>
        public APIResultSet Update(ClienteEntity a_entity)
        {
            var acessoPerfilUsuarioController = new Dalnovio.Framework.CoreApplication.AcessoPerfilUsuarioController();
            var permissao = acessoPerfilUsuarioController.TemPermissao(Dalnovio.Framework.CoreApplication.ModuloAcessoPerfilUsuario.Parceiros, Dalnovio.Framework.CoreApplication.OperacaoAcessoPerfilUsuario.Alterar, false);
            if (!permissao)
            {
                return Dalnovio.Framework.CoreApplication.AcessoPerfilUsuarioController.MensagemEdicaoAPI();
            }
            else
            {
                using (var apiController = new APIController())
                {
                    return apiController.ExecuteAPI(a_entity.ParserToClienteAlterarAPI());
                };
            }
        }


        /// <summary>
        /// Sends the exclusion model built from the entity and returns the API result as it comes
        /// back.
        /// </summary>
        public APIResultSet Delete(ClienteEntity a_entity)
        {
            using (var apiController = new APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToClienteExcluirAPI());
            }
        }

        /// <summary>
        /// Sends the model built by ParserToClienteGerarPessoaFisicaAPI and returns the API result
        /// unchanged.
        /// </summary>
        public APIResultSet GerarPaciente(ClienteEntity a_entity)
        {
            using (var apiController = new APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToClienteGerarPessoaFisicaAPI());
            }

        }
        /// <summary>
        /// Finds one client whose document matches a_documento after both values pass through
        /// ns.public_get_with_mask_cpf_cnpj. The search is limited to clients in the session's
        /// client sets.
        /// </summary>
        public ClienteEntity LocalizarPorDocumentoNoGrupo(string a_documento)
        {
            // Collects the ids of the session's sets whose Cadastro is Cliente, each quoted so it
            // can be inlined in the IN list.
            List<string> Conjuntos = (from x in SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Conjuntos
                                      where x.Cadastro == (int)YodaTipoConjunto.Cliente
                                      select x.Id.ToString().ToQuotedStr()).ToList();

            // With no client sets, the method returns null without querying, because an empty IN
            // list would not form valid SQL.
            if (Conjuntos.Count == 0)
                return default(ClienteEntity);

            var constructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();
            var resultView = new YodaViewDTO<ClienteEntity>();

            // Active clients sort first, so when the same document appears more than once an
            // active one wins, and LIMIT 1 keeps that single row. The document is bound as a
            // parameter, with null sent as DBNull.
            var sql = @" SELECT t1.id AS ""t1.id"" " +
                " FROM ns.pessoas t1 " +
                " JOIN ns.conjuntosclientes cc ON (cc.registro = t1.id) " +
                " WHERE ns.public_get_with_mask_cpf_cnpj(t1.cnpj) = ns.public_get_with_mask_cpf_cnpj(@documento)" +
                "   AND cc.conjunto IN (" + string.Join(",", Conjuntos) + ")" +
                " ORDER BY CASE WHEN COALESCE(t1.clienteativado, 0) = 1 THEN 0 ELSE 1 END" +
                " LIMIT 1;";

            var raw = (List<List<Tuple<string, object>>>)constructor.ExecSQL(sql,
                new Npgsql.NpgsqlParameter { ParameterName = "documento", Value = (object)a_documento ?? DBNull.Value });

            // Only t1.id is selected, so the returned entity carries no other column from this
            // query. FirstOrDefault gives null when nothing matches.
            return raw.ParserFromReader<ClienteEntity>(resultView).FirstOrDefault();
        }


        /// <summary>
        /// Lists distinct active clients whose tiponegocio leads, through crm.negociosoperacoes, to
        /// a business-area category with the given codigo. Results are ordered by t1.pessoa.
        /// </summary>
        public List<ClienteSimpleEntity> RetornaClientesPelaCategoriaDaAreaDeNegocio(string categoria)
        {
            var constructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();
            var resultView = new YodaViewDTO<ClienteSimpleEntity>();

            var where = string.Empty;
            // An extra filter is added only when ClienteSimpleEntity carries
            // YodaGroupModeAttribute and the view DTO has fixed filters. The first attribute's
            // GroupModeSQLPolimorfismo turns those filters into a WHERE fragment, which is joined
            // with AND.
            var attributes = typeof(ClienteSimpleEntity).GetCustomAttributes(typeof(YodaGroupModeAttribute), true);
            if (attributes.Length > 0)
            {
                if (resultView.FixedFilters != null && resultView.FixedFilters.Count > 0)
                {
                    where = ((YodaGroupModeAttribute)attributes[0]).GroupModeSQLPolimorfismo.GetWhere(resultView.FixedFilters);
                }
            }

            // When where stays empty, nothing is appended, and the query filters on category and
            // clienteativado alone.
            var sql = @" SELECT DISTINCT
                                    t1.id AS ""t1.id"", 
                                    t1.pessoa AS ""t1.pessoa"",
                                    t1.nome as ""t1.nome"",
                                    t1.nomefantasia as ""t1.nomefantasia"",
                                    t1.tiponegocio as ""t1.tiponegocio""
                            FROM ns.pessoas t1
                            JOIN ns.conjuntosclientes cc on(t1.id = cc.registro)
                            JOIN crm.negociosoperacoes tiponegocio on(tiponegocio.proposta_operacao = t1.tiponegocio)
                            JOIN locacoes.categoriasareasnegocio categoria on(tiponegocio.categoriaareanegocio = categoria.categoriaareanegocio)
                            WHERE categoria.codigo = @categoria AND clienteativado = 1 " + (where != string.Empty ? " AND " + where + " " : string.Empty) +
                                   "ORDER BY t1.pessoa" +
                                   " ;";


            var raw = (List<List<Tuple<string, object>>>)constructor.ExecSQL(sql,
                new Npgsql.NpgsqlParameter { ParameterName = "categoria", Value = (object)categoria ?? DBNull.Value });

            var retorno = raw.ParserFromReader<ClienteSimpleEntity>(resultView);

            return retorno;
        }

        /// <summary>
        /// A null client counts as not in default. Only a situacaopagamento equal to Inadimplente
        /// returns true.
        /// </summary>
        private bool _ClienteInadimplente(ClienteEntity cliente)
        {
            if (cliente == null)
                return false;
            else
                return cliente.situacaopagamento == SituacaoPagamento.Inadimplente;
        }

        public bool ClienteInadimplente(Guid IdCliente)
        {
            // The as cast yields null for any result that is not a ClienteEntity, and the helper
            // then answers false.
            ClienteEntity Cliente = RetrieveById(IdCliente) as ClienteEntity;
            return _ClienteInadimplente(Cliente);
        }

        /// <summary>
        /// Returns the ids of active, unblocked clients whose chavecnpj equals an establishment's
        /// raizcnpj followed by its ordemcnpj, matching the full key.
        /// </summary>
        public IEnumerable<Guid> ClientesEstabelecimentos()
        {
            var constructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();

            var sql = @"
                SELECT cli.id
                FROM ns.estabelecimentos est
                JOIN ns.pessoas cli
                    ON cli.chavecnpj = (est.raizcnpj || est.ordemcnpj)
                WHERE (COALESCE(cli.clienteativado, 0) = 1)
                    AND (NOT COALESCE(cli.bloqueado, FALSE))
            ";

            var raw = (List<List<Tuple<string, object>>>)constructor.ExecSQL(sql);

            // Each row's first column is cast to Guid. The Select runs lazily over rows already
            // fetched.
            return raw.Select(tuples => (Guid)tuples[0].Item2);
        }

        /// <summary>
        /// Matches active, unblocked clients whose chavecnpj shares the establishment's 8-character
        /// root but whose next 6 characters differ from its ordemcnpj. For example, with root
        /// 12345678 and order 000199, the key 12345678000272 matches and 12345678000199 does not.
        /// </summary>
        public IEnumerable<Guid> ClientesFiliais(Guid IdEstabelecimento)
        {
            var constructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();

            var sql = @"
                SELECT cli.id
                FROM ns.estabelecimentos est
                JOIN ns.pessoas cli
                    ON (SUBSTRING(cli.chavecnpj, 1, 8) = est.raizcnpj)
                    AND (SUBSTRING(cli.chavecnpj, 9, 6) <> est.ordemcnpj)
                WHERE (est.estabelecimento = @id_estabelecimento)
                    AND (COALESCE(cli.clienteativado, 0) = 1)
                    AND (NOT COALESCE(cli.bloqueado, FALSE))
            ";            

            var raw = (List<List<Tuple<string, object>>>)constructor.ExecSQL(sql, 
                new Npgsql.NpgsqlParameter { NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Uuid, ParameterName = "id_estabelecimento", Value = IdEstabelecimento });

            return raw.Select(tuples => (Guid)tuples[0].Item2);
        }
        ///<summary>
        ///Retorna a lista de filiais ativas do estabelecimento, 
        ///incluindo a pessoa do próprio estabelecimento.
        ///</summary>
        public IEnumerable<Guid> ClientesFiliaisEstabelecimento(Guid IdEstabelecimento)
        {
            // Uses the same branch match as ClientesFiliais and adds the establishment's own
            // id_pessoa. That added row is not checked for clienteativado or bloqueado, and UNION
            // removes any duplicate ids.
            var constructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();

            var sql = @"
                SELECT cli.id
                FROM ns.estabelecimentos est
                JOIN ns.pessoas cli
                    ON (SUBSTRING(cli.chavecnpj, 1, 8) = est.raizcnpj)
                    AND (SUBSTRING(cli.chavecnpj, 9, 6) <> est.ordemcnpj)
                WHERE (est.estabelecimento = @id_estabelecimento)
                    AND (COALESCE(cli.clienteativado, 0) = 1)
                    AND (NOT COALESCE(cli.bloqueado, FALSE))
                UNION
                SELECT id_pessoa as id
                  FROM ns.estabelecimentos 
                 WHERE estabelecimento = @id_estabelecimento
            ";            

            var raw = (List<List<Tuple<string, object>>>)constructor.ExecSQL(sql, 
                new Npgsql.NpgsqlParameter { NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Uuid, ParameterName = "id_estabelecimento", Value = IdEstabelecimento });

            return raw.Select(tuples => (Guid)tuples[0].Item2);
        }
    }

}
