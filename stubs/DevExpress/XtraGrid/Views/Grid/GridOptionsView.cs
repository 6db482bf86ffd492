// Stand-in for DevExpress (not served): what a grid view shows (headers, indicator, lines, row
// heights, column widths filling the grid); changes are shown at once.
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        private readonly GridView view;
        internal GridOptionsView(GridView view) { this.view = view; }

        private bool showColumnHeaders = true, showIndicator = true, columnAutoWidth = true, rowAutoHeight;
        private DefaultBoolean showHorizontalLines, showVerticalLines;

        public bool ShowColumnHeaders { get => showColumnHeaders; set { showColumnHeaders = value; view.ApplyOptions(); } }
        public bool ShowIndicator { get => showIndicator; set { showIndicator = value; view.ApplyOptions(); } }
        public bool ColumnAutoWidth { get => columnAutoWidth; set { columnAutoWidth = value; view.ApplyOptions(); } }
        public bool RowAutoHeight { get => rowAutoHeight; set { rowAutoHeight = value; view.ApplyOptions(); } }
        public DefaultBoolean ShowHorizontalLines { get => showHorizontalLines; set { showHorizontalLines = value; view.ApplyOptions(); } }
        public DefaultBoolean ShowVerticalLines { get => showVerticalLines; set { showVerticalLines = value; view.ApplyOptions(); } }
        /// <summary>
        /// These are only stored in this stub: no group panel, footer or filter panel is ever
        /// drawn, unlike DevExpress, which shows the group panel by default.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool AllowHtmlDrawGroups { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public DefaultBoolean ShowPreviewRowLines { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public NewItemRowPosition NewItemRowPosition { get; set; }
    }
}
