/*
 * Forwards insert, update and delete of technical-service entities to the API layer, converting
 * each entity with its own parser into the request object for that action.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.OrdemServico
{
    public class ServicoTecnicoController: YodaController<ServicoTecnicoEntity>
    {
        public APIResultSet Insert(ServicoTecnicoEntity a_entity)
        {
            // Each call builds a new controller with a null connection and a null transaction, and
            // the using block disposes it once ExecuteAPI returns its result set.
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToServicoTecnicoNovoAPI());
            }
        }

        public APIResultSet Update(ServicoTecnicoEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToServicoTecnicoAlterarAPI());
            }
        }

        public APIResultSet Delete(ServicoTecnicoEntity a_entity)
        {
            using (APIController apiController = new APIController((NpgsqlConnection)null, (NpgsqlTransaction)null))
            {
                return apiController.ExecuteAPI(a_entity.ParserToServicoTecnicoExcluirAPI());
            }
        }
    }
}
