/*
 * Reads BaseAtivoMultiploItemEntity records through the inherited YodaController and writes them
 * through the API. Insert, Update and Delete each build a request model with the entity's matching
 * parser method and execute it through an APIController. That controller lives only for the call,
 * and the APIResultSet is returned to the caller unchanged.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoMultiploItemController : YodaController<BaseAtivoMultiploItemEntity>
    {
        public override BaseAtivoMultiploItemEntity RetriveByID(BaseAtivoMultiploItemEntity a_entity)
        {
            // Passes the base lookup's result straight through; a missing record yields null.
            a_entity = base.RetriveByID(a_entity);
            if (a_entity == null) return a_entity;
            return a_entity;
        }

        public APIResultSet Insert(BaseAtivoMultiploItemEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToBaseAtivoMultiploItemNovoAPI());
            }
        }

        public APIResultSet Update(BaseAtivoMultiploItemEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToBaseAtivoMultiploItemAlterarAPI());
            }
        }

        public APIResultSet Delete(BaseAtivoMultiploItemEntity a_entity)
        {
            using (APIController t_apiController = new APIController())
            {
                return t_apiController.ExecuteAPI(a_entity.ParserToBaseAtivoMultiploItemExcluirAPI());
            }
        }
    }
}
