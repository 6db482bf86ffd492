/*
 * Forwards product return inserts, deletes and updates to the API layer. Each call converts the
 * entity with its matching parser, runs the payload through a short-lived APIController and
 * returns the result. Only Insert changes the entity first.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;

namespace Dalnovio.Feature.Contrato
{
    public class RetornoProdutoController : YodaController<RetornoProdutoEntity>
    {
        public API.APIResultSet Insert(RetornoProdutoEntity a_entity)
        {
            // Overwrites any caller value with the current session user's id. This happens before
            // conversion, so the payload is built from the stamped entity. Delete and Update leave
            // usuario_id as received.
            a_entity.usuario_id = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
            API.APIResultSet retorno;

            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToRetornoProdutoNovoAPI());
            }

            return retorno;
        }

        public API.APIResultSet Delete(RetornoProdutoEntity a_entity)
        {
            API.APIResultSet retorno;

            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToRetornoProdutoExcluirAPI());
            }

            return retorno;
        }
        /// <summary>
        /// Runs the same convert-execute-dispose sequence as Delete, but with the alter parser.
        /// </summary>
        public API.APIResultSet Update(RetornoProdutoEntity a_entity)
        {
            API.APIResultSet retorno;

            using (var apiController = new API.APIController())
            {
                retorno = apiController.ExecuteAPI(a_entity.ParserToRetornoProdutoAlterarAPI());
            }

            return retorno;
        }
    }
}
