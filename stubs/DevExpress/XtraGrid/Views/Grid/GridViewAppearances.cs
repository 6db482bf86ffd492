// Stand-in for DevExpress (not served): the looks of a grid view's parts (rows, focused and
// selected rows, header panel).
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
    }
}
