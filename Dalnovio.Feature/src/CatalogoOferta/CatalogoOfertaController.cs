/*
 * Turns create, update and delete of an offer catalog into API calls. Each method asks the entity
 * for the matching request model, runs it on a fresh APIController and returns its APIResultSet.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;

namespace Dalnovio.Feature.CatalogoOferta
{
    public class CatalogoOfertaController : YodaController<CatalogoOfertaEntity>
    {
        public APIResultSet Insert(CatalogoOfertaEntity a_entity)
        {
            // The using block disposes the APIController once ExecuteAPI has returned, so calls
            // never share an instance.
            using (APIController APIController = new APIController())
            {
                return APIController.ExecuteAPI(a_entity.ParserToCatalogoOfertaNovoAPI());
            }
        }

        public APIResultSet Update(CatalogoOfertaEntity a_entity)
        {
            using (APIController APIController = new APIController())
            {
                return APIController.ExecuteAPI(a_entity.ParserToCatalogoOfertaAlterarAPI());
            }
        }

        public APIResultSet Delete(CatalogoOfertaEntity a_entity)
        {
            using (APIController APIController = new APIController())
            {
                return APIController.ExecuteAPI(a_entity.ParserToCatalogoOfertaExcluirAPI());
            }
        }
    }
}
