/*
 * Sends recent-item inserts and deletes to the API layer. Each method converts the entity to its
 * API model and runs it through a new APIController, which is disposed once the result set is
 * returned.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Framework.CoreApplication
{
    public class RecentController : YodaController<RecentEntity>
    {
        public APIResultSet Insert(RecentEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToRecentNovoAPI());
            }
        }

        public APIResultSet Delete(RecentEntity a_entity)
        {
            using (APIController controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToRecentExcluirAPI());
            }
        }
    }
}
