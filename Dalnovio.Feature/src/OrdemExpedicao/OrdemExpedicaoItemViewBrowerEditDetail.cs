/*
 * Shows an order's items in a detail grid captioned "Itens" and hides the new and alter buttons
 * after the base actions are registered, so rows can't be added or edited from here.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemExpedicaoItemViewBrowerEditDetail : YodaViewBrowserEditDetail<OrdemExpedicaoItemEntity>
    {

        public override string GetCaption()
        {
            return "Itens";
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            LayoutView.sb_alter_record.Visible = false;
            LayoutView.sb_new_record.Visible = false;
        }

    }
}
