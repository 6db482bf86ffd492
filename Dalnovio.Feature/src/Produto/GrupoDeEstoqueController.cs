/*
 * Writes GrupoDeEstoqueEntity records through the API with a per-call APIController. Update first
 * checks the current user's permission and returns an error result without calling the API when it
 * is refused. RetornaListagemEstoques runs raw SQL through the Yoda SQL constructor singleton. It
 * lists every local de estoque that shares a grupo de estoque with the locations of a given
 * estabelecimento.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Feature.Produto
{
    public class GrupoDeEstoqueController : YodaController<GrupoDeEstoqueEntity>
    {
        public APIResultSet Insert(GrupoDeEstoqueEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoDeEstoqueNovoAPI());
            }
        }

        public APIResultSet Update(GrupoDeEstoqueEntity a_entity)
        {
            using (Dalnovio.Framework.CoreApplication.AcessoPerfilUsuarioController t_controller = new Dalnovio.Framework.CoreApplication.AcessoPerfilUsuarioController())
            {
                // The permission controller is disposed before the API call. A refusal returns a
                // result with Codigo ERRO, so callers must check Codigo rather than expect an
                // exception.
                bool t_permitido = t_controller.TemPermissao(Dalnovio.Framework.CoreApplication.ModuloAcessoPerfilUsuario.Produtos, Dalnovio.Framework.CoreApplication.OperacaoAcessoPerfilUsuario.CriarAlterarGruposDeEstoques);
                if (!t_permitido)
                {
                    return new APIResultSet()
                    {
                        Codigo = "ERRO",
                        Mensagem = "Sem permissão para alterar grupos de estoque"
                    };
                }
            }

            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoDeEstoqueAlterarAPI());
            }
        }

        public APIResultSet Delete(GrupoDeEstoqueEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToGrupoDeEstoqueExcluirAPI());
            }
        }

        public List<Guid> RetornaListagemEstoques(Guid a_estabelecimento)
        {
            List<Guid> t_lst_locais_de_estoques = new List<Guid>();

            // The CTE collects the groups of the estabelecimento's stock locations. The is not
            // null filter turns the left join into an inner one. The outer query returns all
            // locations in those groups, including locations of other estabelecimentos. Example: E
            // owns L1 in group G, and G also holds L2 of another estabelecimento, so the result is
            // L1 and L2. Two locations of E in the same group repeat G in the CTE and duplicate
            // the output rows.
            string t_sql = @" with gruposestoques as (
                                  select gi.grupodeestoque
                                    from estoque.locaisdeestoques le
                                    left join locacoes.gruposdeestoqueslocaisdeestoques gi
                                      on gi.localdeestoque = le.localdeestoque
                                   where le.estabelecimento = @estabelecimento
                                     and gi.grupodeestoque is not null)
                              select ge.localdeestoque
                                    from locacoes.gruposdeestoqueslocaisdeestoques ge
                                     join gruposestoques gs
                                     on gs.grupodeestoque = ge.grupodeestoque ";

            List<NpgsqlParameter> t_lst_parametros = new List<NpgsqlParameter>() {
                                                    new NpgsqlParameter("estabelecimento", a_estabelecimento)};

            // Each row comes back as a list of (column name, value) pairs.
            List<List<Tuple<string, object>>> t_lst_locais = (List<List<Tuple<string, object>>>)SimpleSingleton<Dalnovio.Framework.Yoda.YodaSqlConstructorSingleton>.GetInstance().GetConstructor().ExecSQL(t_sql, t_lst_parametros.ToArray());
            // Takes the first pair of each row, the localdeestoque column, and casts it to Guid.
            // No matching rows yield an empty list.
            return t_lst_locais.Select(res => (Guid)res.First().Item2).ToList();
        }

    }
}
