/*
 * Defines the item detail grid shown under the caption "Itens": editing a row opens a new item
 * edit view, and the delete auto-save rule removes the row through the item controller.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.Windows.Forms;
using Dalnovio.API;
namespace Dalnovio.Feature.GestaoAvaria
{
    public class GestaoAvariaItemViewBrowserEditDetail : YodaViewBrowserEditDetail<GestaoAvariaItemEntity>
    {
        public override String GetCaption()
        {
            return "Itens";
        }

        public override void RegisterConstraints(GestaoAvariaItemEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new GestaoAvariaItemViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
			// The sender is cast with as, so a sender of any other type reaches Delete as null;
			// base actions are registered first.
			base.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) => { return new GestaoAvariaItemController().Delete(a_sender as GestaoAvariaItemEntity); }), YodaViewAutoSaveRule.Delete);
        }
    }
}
