/*
 * Sends favorite inserts and deletes to the API layer. Each method maps the entity to its API
 * model, runs that model through a new APIController that is disposed when the call returns, and
 * returns the result set.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Framework.CoreApplication
{
    public class FavoriteController : YodaController<FavoriteEntity>
    {
        public APIResultSet Insert(FavoriteEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToFavoriteNovoAPI());
            }
        }

        public APIResultSet Delete(FavoriteEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToFavoriteExcluirAPI());
            }
        }
    } 
}
