/*
 * Turns follow-up inserts, updates and deletes into API calls. Each method asks the entity for the
 * matching payload (new, alter or delete), executes it through an APIController that is disposed
 * as soon as the call returns, and hands the APIResultSet back unchanged, so the caller deals with
 * the outcome.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Dalnovio.Common.Database;
namespace Dalnovio.Feature.Followup
{
    public class FollowupController : YodaController<FollowupEntity>
    {
        public APIResultSet Insert(FollowupEntity a_entity)
        {
            using (var api = new APIController())
            {
                var apiResultSet = api.ExecuteAPI(a_entity.ParserToFollowupNovoAPI());
                return apiResultSet;
            }

        }

        public APIResultSet Update(FollowupEntity a_entity)
        {
            using (var api = new APIController())
            {
                var apiResultSet = api.ExecuteAPI(a_entity.ParserToFollowupAlterarAPI());
                return apiResultSet;
            }
        }

        public APIResultSet Delete(FollowupEntity a_entity)
        {
            using (var api = new APIController())
            {
                var apiResultSet = api.ExecuteAPI(a_entity.ParserToFollowupExcluirAPI());
                return apiResultSet;
            }
        }
    }
}
