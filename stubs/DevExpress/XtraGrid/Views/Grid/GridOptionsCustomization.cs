// Stand-in for DevExpress (not served): what the user may rearrange in a grid view.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsCustomization
    {
        private readonly GridView view;
        internal GridOptionsCustomization(GridView view) { this.view = view; }

        private bool allowColumnResizing = true, allowColumnMoving = true, allowSort = true;
        public bool AllowColumnResizing { get => allowColumnResizing; set { allowColumnResizing = value; view.ApplyOptions(); } }
        /// <summary>
        /// This stub ignores AllowColumnMoving and AllowSort, so columns never move or sort from
        /// their headers, unlike DevExpress.
        /// </summary>
        public bool AllowColumnMoving { get => allowColumnMoving; set { allowColumnMoving = value; view.ApplyOptions(); } }
        public bool AllowSort { get => allowSort; set { allowSort = value; view.ApplyOptions(); } }
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
    }
}
