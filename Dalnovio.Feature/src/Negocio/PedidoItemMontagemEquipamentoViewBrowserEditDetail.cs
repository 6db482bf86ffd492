/*
 * Detail grid of equipment rows for an assembly that deletes rows through
 * PedidoItemMontagemEquipamentoController. Unlike most detail grids here, it does not check
 * ViewEdit first.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    class PedidoItemMontagemEquipamentoViewBrowserEditDetail : YodaViewBrowserEditDetail<PedidoItemMontagemEquipamentoEntity>
    {
        public override string GetCaption()
        {
            return "Equipamentos";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // A new PedidoItemMontagemEquipamentoViewEdit is returned on every call, even when
            // ViewEdit is already set.
            return new PedidoItemMontagemEquipamentoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // The as cast passes null to Delete when the sender is not an equipment row.
            this.RegisterRequestEvent(
                new YodaViewAutoSaveAction(
                    a_sender =>
                    {
                        return new PedidoItemMontagemEquipamentoController().Delete(a_sender as PedidoItemMontagemEquipamentoEntity);
                    }
                ),
                YodaViewAutoSaveRule.Delete
            );
        }
    }
}
