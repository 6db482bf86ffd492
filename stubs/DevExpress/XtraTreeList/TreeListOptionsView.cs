// Stand-in for DevExpress (not served): what a TreeList shows (column headers, indicator,
// caption strip, striped rows).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        private readonly TreeList owner;
        internal TreeListOptionsView(TreeList owner) { this.owner = owner; }

        private bool showColumns = true, showIndicator = true, showCaption;
        public bool ShowColumns { get => showColumns; set { showColumns = value; owner.ApplyOptions(); } }
        public bool ShowIndicator { get => showIndicator; set { showIndicator = value; owner.ApplyOptions(); } }
        public bool ShowCaption { get => showCaption; set { showCaption = value; owner.ApplyOptions(); } }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        /// <summary>
        /// Ignored: no filter panel is drawn whatever the mode, unlike DevExpress.
        /// </summary>
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }
}
