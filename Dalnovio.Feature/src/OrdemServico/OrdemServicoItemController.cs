/*
 * Sends insert, update and delete requests for service-order items to the API layer. Each method
 * turns the entity into the matching request object with its parser and runs it through a new
 * APIController built with a null connection and a null transaction.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.OrdemServico
{
    public class OrdemServicoItemController: YodaController<OrdemServicoItemEntity>
    {
        public APIResultSet Insert(OrdemServicoItemEntity a_entity)
        {
            // The using block disposes the controller after ExecuteAPI returns, so no controller
            // outlives a single call.
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToOrdemServicoItemNovoAPI());
            }
        }

        public APIResultSet Update(OrdemServicoItemEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToOrdemServicoItemAlterarAPI());
            }
        }

        public APIResultSet Delete(OrdemServicoItemEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToOrdemServicoItemExcluirAPI());
            }
        }
    }
}
