/*
 * Sends offers through the same pattern as the catalog controller. Insert, Update and Delete each
 * build the matching request from OfertaEntity and run it on a new APIController, which is
 * disposed before the APIResultSet is returned.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;

namespace Dalnovio.Feature.CatalogoOferta
{
    public class OfertaController : YodaController<OfertaEntity>
    {
        public APIResultSet Insert(OfertaEntity a_entity)
        {
            using (APIController APIController = new APIController())
            {
                return APIController.ExecuteAPI(a_entity.ParserToOfertaNovoAPI());
            }
        }

        public APIResultSet Update(OfertaEntity a_entity)
        {
            using (APIController APIController = new APIController())
            {
                // Unlike Delete, which sends only the key, Update copies every field from the
                // entity.
                return APIController.ExecuteAPI(a_entity.ParserToOfertaAlterarAPI());
            }
        }

        public APIResultSet Delete(OfertaEntity a_entity)
        {
            using (APIController APIController = new APIController())
            {
                return APIController.ExecuteAPI(a_entity.ParserToOfertaExcluirAPI());
            }
        }
    }
}
