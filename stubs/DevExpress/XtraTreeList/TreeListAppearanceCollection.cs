// Stand-in for DevExpress (not served): the looks of a TreeList's parts.
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
    public class TreeListAppearanceCollection
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        /// <summary>
        /// TreeList ignores these two, unlike DevExpress, which paints selected rows with them.
        /// </summary>
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject Caption { get; } = new AppearanceObject();
    }
}
