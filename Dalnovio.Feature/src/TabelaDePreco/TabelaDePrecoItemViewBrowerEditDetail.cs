/*
 * Detail grid for price table items. It reuses the browser's existing ViewEdit and otherwise
 * creates a TabelaDePrecoItemViewEdit, and deletes go through a new TabelaDePrecoItemController.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;

using Dalnovio.API;


namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoItemViewBrowerEditDetail : YodaViewBrowserEditDetail<TabelaDePrecoItemEntity>
    {
        public override string GetCaption()
        {
            return "Itens";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Returning the existing ViewEdit keeps one edit form per grid instead of building a
            // new one on every request.
            if(this.ViewEdit == null)
                return new TabelaDePrecoItemViewEdit();
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => new TabelaDePrecoItemController().Delete((a_sender as TabelaDePrecoItemEntity)))
                                  , YodaViewAutoSaveRule.Delete);
        }        
    }
}
