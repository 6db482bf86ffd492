/*
 * Forwards payment-condition entities to the API layer for insert, update and delete. Each method
 * converts the entity through its own parser and executes it on a controller created just for that
 * call.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.API;
using Npgsql;

namespace Dalnovio.Feature.Negocio
{
    public class CondicaoPagamentoController : Dalnovio.Framework.Yoda.YodaController<CondicaoPagamentoEntity>
    {
        public Dalnovio.API.APIResultSet Insert(CondicaoPagamentoEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToCondicaoPagamentoNovoAPI());
            }
        }

        public Dalnovio.API.APIResultSet Update(CondicaoPagamentoEntity a_entity)
        {
            using (var controller = new APIController())
            {
                // Nothing is kept between calls. Each method builds and disposes its own
                // APIController, so the three methods share no state.
                return controller.ExecuteAPI(a_entity.ParserToCondicaoPagamentoAlterarAPI());
            }
        }

        public Dalnovio.API.APIResultSet Delete(CondicaoPagamentoEntity a_entity)
        {
            using (var controller = new APIController())
            {
                return controller.ExecuteAPI(a_entity.ParserToCondicaoPagamentoExcluirAPI());
            }
        }
    }
}
