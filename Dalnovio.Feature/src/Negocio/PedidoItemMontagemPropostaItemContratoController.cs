/*
 * Removes the link between an assembly item and a proposal contract item by sending the entity's
 * delete payload through a short-lived APIController; insert and update are not offered.
 */
#region Using Directives

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.API;

#endregion

namespace Dalnovio.Feature.Negocio
{
    internal class PedidoItemMontagemPropostaItemContratoController : YodaController<PedidoItemMontagemPropostaItemContratoEntity>
    {

        public APIResultSet Delete(PedidoItemMontagemPropostaItemContratoEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToItemMontagemPropostaItemContratoExcluirAPI());
        }
    }
}
