/*
 * Forwards catalog-offer entities to the API layer for insert, update and delete. Each method
 * builds the matching API model from the entity, runs it on a new APIController and returns its
 * result set as is.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.Negocio
{
    public class CatalogoOfertaController : Dalnovio.Framework.Yoda.YodaController<CatalogoOfertaEntity>
    {
        public Dalnovio.API.APIResultSet Insert(CatalogoOfertaEntity a_entity)
        {
            // The using block disposes the controller once ExecuteAPI returns or throws, so no
            // controller outlives a single call.
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToCatalogoOfertaNovoAPI());
            }
        }

        public Dalnovio.API.APIResultSet Update(CatalogoOfertaEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToCatalogoOfertaAlterarAPI());
            }
        }

        public Dalnovio.API.APIResultSet Delete(CatalogoOfertaEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToCatalogoOfertaExcluirAPI());
            }
        }

    }
}
