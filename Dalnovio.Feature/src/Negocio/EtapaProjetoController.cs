/*
 * Sends project-stage records to the external API. Each method turns the entity into a payload
 * with its own parser and runs it through a new APIController, which is disposed when the call
 * returns. The resulting APIResultSet is handed back unchanged.
 */
#region Using Directives

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.API;

#endregion

namespace Dalnovio.Feature.Negocio
{
    public class EtapaProjetoController : YodaController<EtapaProjetoEntity>
    {
        public APIResultSet Insert(EtapaProjetoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPropostaNovoAPI());
        }

        public APIResultSet Update(EtapaProjetoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPropostaAlteraAPI());
        }

        public APIResultSet Delete(EtapaProjetoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.EtapaProjetoExlcluiAPI());
        }

    }
}
