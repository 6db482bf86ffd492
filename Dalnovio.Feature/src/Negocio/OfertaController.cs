/*
 * Relays offer records to the external API. Insert, Update and Delete each convert the entity with
 * its matching parser, execute the payload on a new APIController disposed by using, and return
 * the APIResultSet as received.
 */
#region Using Directives

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.API;

#endregion

namespace Dalnovio.Feature.Negocio
{
    public class OfertaController : YodaController<OfertaEntity>
    {
        public APIResultSet Insert(OfertaEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToOfertaNovoAPI());
        }

        public APIResultSet Update(OfertaEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToOfertaAlterarAPI());
        }

        public APIResultSet Delete(OfertaEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToOfertaExcluirAPI());
        }

    }
}
