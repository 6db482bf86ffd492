/*
 * Grid of the items of a category price table. Editing opens a new
 * TabelaDePrecoCategoriaItemViewEdit each time, and deleting a row goes to the category
 * controller's DeleteItem.
 */
using Dalnovio.Framework.Yoda;

using Dalnovio.API;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoCategoriaItemViewBrowerEditDetail : YodaViewBrowserEditDetail<TabelaDePrecoCategoriaItemEntity>
    {
        public override string GetCaption()
        {
            return "Itens";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new TabelaDePrecoCategoriaItemViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // The sender is cast with as, so a row of another type would reach DeleteItem as null.
            // Each delete creates its own controller.
            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => new TabelaDePrecoCategoriaController().DeleteItem((a_sender as TabelaDePrecoCategoriaItemEntity)))
                                  , YodaViewAutoSaveRule.Delete);
        }
    }
}
