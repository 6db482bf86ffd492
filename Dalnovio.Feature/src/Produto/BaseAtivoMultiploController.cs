/*
 * Handles BaseAtivoMultiploEntity records: reads come from the inherited YodaController. Insert,
 * Update, Delete and Processar each turn the entity into a request model through its parser method
 * and execute it in a short-lived APIController. Results are returned as received, and no method
 * here changes the entity after the call.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoMultiploController : YodaController<BaseAtivoMultiploEntity>
    {
        public override BaseAtivoMultiploEntity RetriveByID(BaseAtivoMultiploEntity a_entity)
        {
            // Returns the base lookup's result as is, so a missing record comes back as null.
            a_entity = base.RetriveByID(a_entity);
            if (a_entity == null) return a_entity;
            return a_entity;
        }

        public APIResultSet Insert(BaseAtivoMultiploEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToBaseAtivoMultiploNovoAPI());
            }
        }

        public APIResultSet Update(BaseAtivoMultiploEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToBaseAtivoMultiploAlterarAPI());
            }
        }

        public APIResultSet Delete(BaseAtivoMultiploEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToBaseAtivoMultiploExcluirAPI());
            }
        }

        /// <summary>
        /// Sends the entity as the BaseAtivoMultiploProcessar request, an operation beside the
        /// Novo, Alterar and Excluir requests, with the same dispose-after-call pattern.
        /// </summary>
        public APIResultSet Processar(BaseAtivoMultiploEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToBaseAtivoMultiploProcessarAPI());
            }
        }
    }
}
