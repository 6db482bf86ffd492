/*
 * Forwards part-swap return inserts, deletes and updates to the API layer. Each call converts the
 * entity with the matching parser, runs the payload through a new APIController and returns the
 * result. Unlike the plain return controller, Insert here does not stamp the session user onto the
 * entity.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;

namespace Dalnovio.Feature.Contrato
{
    public class RetornoProdutoTrocaPecaController : YodaController<RetornoProdutoTrocaPecaEntity>
    {
        public API.APIResultSet Insert(RetornoProdutoTrocaPecaEntity a_entity)
        {
            API.APIResultSet retorno;

            // The controller is disposed by the using block once ExecuteAPI returns or throws.
            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToRetornoProdutoTrocaPecaNovo());
            }

            return retorno;
        }

        public API.APIResultSet Delete(RetornoProdutoTrocaPecaEntity a_entity)
        {
            API.APIResultSet retorno;

            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToRetornoProdutoTrocaPecaExclui());
            }

            return retorno;
        }
        /// <summary>
        /// Uses the alter parser, and otherwise follows the same steps as Insert and Delete.
        /// </summary>
        public API.APIResultSet Update(RetornoProdutoTrocaPecaEntity a_entity)
        {
            API.APIResultSet retorno;

            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToRetornoProdutoTrocaPecaAltera());
            }

            return retorno;
        }
    }
}
