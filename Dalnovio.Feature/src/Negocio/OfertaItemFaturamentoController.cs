/*
 * Relays an offer's billing items to the external API. Each of Insert, Update and Delete turns the
 * entity into a payload with the matching parser and runs it through a new APIController that the
 * using block disposes. It returns that APIResultSet without further checks.
 */
#region Using Directives

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.API;

#endregion

namespace Dalnovio.Feature.Negocio
{
    public class OfertaItemFaturamentoController : YodaController<OfertaItemFaturamentoEntity>
    {
        public APIResultSet Insert(OfertaItemFaturamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToOfertaItemFaturamentoNovoAPI());
        }

        public APIResultSet Update(OfertaItemFaturamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToOfertaItemFaturamentoAlterarAPI());
        }

        public APIResultSet Delete(OfertaItemFaturamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToOfertaItemFaturamentoExcluirAPI());
        }

    }
}
