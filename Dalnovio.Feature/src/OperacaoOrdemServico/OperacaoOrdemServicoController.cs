/*
 * Turns an operation entity into the request model for insert, update or delete, runs it with
 * ExecuteAPI and returns the APIResultSet to the caller. Each call creates its own APIController
 * and disposes it once the call returns.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OperacaoOrdemServico
{
    /// <summary>
    /// Service-order operations are written through the API layer, each call on its own connection.
    /// </summary>
    public class OperacaoOrdemServicoController : YodaController<OperacaoOrdemServicoEntity>
    {
        public APIResultSet Insert(OperacaoOrdemServicoEntity a_entity)
        {
            using (var apiController = new APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToOperacaoOrdemServicoNovoAPI());
            }
        }

        /// <summary>
        /// Sends the identifier together with the code, the description and the type.
        /// </summary>
        public APIResultSet Update(OperacaoOrdemServicoEntity a_entity)
        {
            using (var apiController = new APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToOperacaoOrdemServicoAlterarAPI());
            }
        }

        /// <summary>
        /// Only the identifier is sent; the entity's other fields are not used.
        /// </summary>
        public APIResultSet Delete(OperacaoOrdemServicoEntity a_entity)
        {
            using (var apiController = new APIController())
            {
                return apiController.ExecuteAPI(a_entity.ParserToOperacaoOrdemServicoExcluirAPI());
            }
        }
    }
}
