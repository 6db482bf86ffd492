/*
 * Relays cancellation-reason records to the external API. Insert, Update and Delete each build
 * their payload with the matching parser on the entity, execute it through a new APIController
 * scoped by using, and return the resulting APIResultSet. Nothing is written to the database
 * directly here.
 */
#region Using Directives

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.API;

#endregion

namespace Dalnovio.Feature.Negocio
{
    public class MotivoCancelamentoController : YodaController<MotivoCancelamentoEntity>
    {
        public APIResultSet Insert(MotivoCancelamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToMotivoCancelamentoNovoAPI());
        }

        public APIResultSet Update(MotivoCancelamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToMotivoCancelamentoAlterarAPI());
        }

        public APIResultSet Delete(MotivoCancelamentoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToMotivoCancelamentoExcluirAPI());
        }

    }
}
