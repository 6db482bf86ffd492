/*
 * Sends create, update and delete of an offer's billing item line. Each method has the entity
 * build its request model and runs it on a new APIController, which is disposed right after the
 * call. OfertaItemFaturamentoViewBrowserEditDetail also reaches Delete through its registered
 * delete request.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;

namespace Dalnovio.Feature.CatalogoOferta
{
    public class OfertaItemFaturamentoController : YodaController<OfertaItemFaturamentoEntity>
    {
        public APIResultSet Insert(OfertaItemFaturamentoEntity a_entity)
        {
            using (APIController APIController = new APIController())
            {
                return APIController.ExecuteAPI(a_entity.ParserToOfertaItemFaturamentoNovoAPI());
            }
        }

        public APIResultSet Update(OfertaItemFaturamentoEntity a_entity)
        {
            using (APIController APIController = new APIController())
            {
                return APIController.ExecuteAPI(a_entity.ParserToOfertaItemFaturamentoAlterarAPI());
            }
        }

        /// <summary>
        /// Only servicocatalogoitem is sent, so the line's other fields play no part in removal.
        /// </summary>
        public APIResultSet Delete(OfertaItemFaturamentoEntity a_entity)
        {
            using (APIController APIController = new APIController())
            {
                return APIController.ExecuteAPI(a_entity.ParserToOfertaItemFaturamentoExcluirAPI());
            }
        }
    }
}
