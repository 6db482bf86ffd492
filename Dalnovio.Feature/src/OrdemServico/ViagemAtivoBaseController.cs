/*
 * Routes insert, update and delete of trip asset records, an entity type from the Viagem
 * namespace, through the API layer by executing the request object that the entity's matching
 * parser builds.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;
using Dalnovio.Feature.Viagem;

namespace Dalnovio.Feature.OrdemServico
{
    public class ViagemAtivoBaseController: YodaController<ViagemAtivoBaseEntity>
    {
        public APIResultSet Insert(ViagemAtivoBaseEntity a_entity)
        {
            // All three actions pass a null connection and a null transaction to the controller,
            // and each call disposes its controller when it ends.
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToViagemAtivoBaseNovoAPI());
            }
        }

        public APIResultSet Update(ViagemAtivoBaseEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToViagemAtivoBaseAlterarAPI());
            }
        }

        public APIResultSet Delete(ViagemAtivoBaseEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToViagemAtivoBaseExcluirAPI());
            }
        }
    }
}
