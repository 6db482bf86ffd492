/*
 * Handles insert, update and delete of service types by running the matching request object, built
 * by the entity's Novo, Alterar or Excluir parser, through the API layer.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.OrdemServico
{
    public class TipoServicoController: YodaController<TipoServicoEntity>
    {
        public APIResultSet Insert(TipoServicoEntity a_entity)
        {
            // Each call holds its APIController only for the duration of ExecuteAPI, and the using
            // block disposes it as the result set is returned.
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToTipoServicoNovoAPI());
            }
        }

        public APIResultSet Update(TipoServicoEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToTipoServicoAlterarAPI());
            }
        }

        public APIResultSet Delete(TipoServicoEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToTipoServicoExcluirAPI());
            }
        }
    }
}
