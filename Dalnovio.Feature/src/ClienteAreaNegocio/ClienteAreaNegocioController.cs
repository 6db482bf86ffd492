/*
 * Sends insert, update and delete requests for a client business-area link. Each method converts
 * the entity with its matching parser and runs the result through a new APIController, which is
 * disposed once the call returns, and passes back the result set.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.ClienteAreaNegocio
{
    public class ClienteAreaNegocioController : YodaController<ClienteAreaNegocioEntity>
    {
        public Dalnovio.API.APIResultSet Insert(ClienteAreaNegocioEntity a_entity)
        {
            using (var apicontroller = new APIController())
            {
                return apicontroller.ExecuteAPI(a_entity.ParserToClienteAreaNegocioNovoAPI());
            }
        }

        public Dalnovio.API.APIResultSet Update(ClienteAreaNegocioEntity a_entity)
        {
            using (var apicontroller = new APIController())
            {
                return apicontroller.ExecuteAPI(a_entity.ParserToClienteAreaNegocioAlterarAPI());
            }
        }

        /// <summary>
        /// Delete sends only what the excluir model carries, which is the link identifier alone.
        /// </summary>
        public APIResultSet Delete(ClienteAreaNegocioEntity a_entity)
        {
            using (var apicontroller = new APIController())
            {
                return apicontroller.ExecuteAPI(a_entity.ParserToClienteAreaNegocioExcluirAPI());
            }
        }
    }
}
