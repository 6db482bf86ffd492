/*
 * Reuses the item detail grid for sorting orders and hides the "Vlr. Unitário" column, the display
 * name given to valor_base, once the base has prepared the view.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemTriagemItemViewBrowserEditDetail : OrdemExpedicaoItemViewBrowerEditDetail
    {
        public override void Prepare()
        {
            base.Prepare();
            LayoutView.ControlWrapper.ChangeVisibilityColumn("Vlr. Unitário", false);
        }
    }
}
