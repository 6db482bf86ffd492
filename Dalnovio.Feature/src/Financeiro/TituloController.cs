/*
 * Handles TituloEntity updates by converting the entity into its alter payload and running it
 * through an APIController that is disposed once the result set is returned.
 */
using System.Linq.Expressions;
using Dalnovio.Framework.Yoda;

using Dalnovio.API;

namespace Dalnovio.Feature.Financeiro
{
    public class TituloController : YodaController<TituloEntity>
    {
        public APIResultSet Update(TituloEntity a_entity)
        {
            using (var api = new APIController())
            {
                var apiResultSet = api.ExecuteAPI(a_entity.ParserToTituloAlterarAPI());
                return apiResultSet;
            }
        }
    }
}
