/*
 * Installment records of order items are created, changed and deleted by converting each entity
 * into its matching API payload and running it through a new APIController that is disposed once
 * the call returns.
 */
#region Using Directives

using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using Dalnovio.API;

#endregion

namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// Order item installments; the repository is tenant-scoped because noTenant is false.
    /// </summary>
    internal class PedidoItemParcelaController : YodaController<PedidoItemParcelaEntity>
    {
        YodaRepository<PedidoItemParcelaEntity> PedidoItemParcelaRepository { get; set; }
        public PedidoItemParcelaController() : base()
        {
            this.PedidoItemParcelaRepository = new YodaRepository<PedidoItemParcelaEntity>(a_view: false);
        }

        public APIResultSet Insert(PedidoItemParcelaEntity a_entity)
        {
            // The result set from ExecuteAPI is passed back unchanged, so callers must inspect it
            // themselves; Update and Delete follow the same pattern.
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPedidosItensParcelasNovoApi());
        }

        public APIResultSet Update(PedidoItemParcelaEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPedidosItensParcelasAlterarApi());
        }

        public APIResultSet Delete(PedidoItemParcelaEntity a_entity)
        {
            using (APIController controller = new APIController()) return controller.ExecuteAPI(a_entity.ParserToPedidosItensParcelasExcluirApi());
        }

    }
}
