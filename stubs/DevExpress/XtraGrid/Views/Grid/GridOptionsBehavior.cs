// Stand-in for DevExpress (not served): whether a grid view's cells can be edited.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        private readonly GridView view;
        internal GridOptionsBehavior(GridView view) { this.view = view; }

        private bool editable = true;
        public bool Editable { get => editable; set { editable = value; view.ApplyOptions(); } }
        /// <summary>
        /// ReadOnly is only stored in this stub, whereas in DevExpress it stops cells from being
        /// edited.
        /// </summary>
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public bool KeepGroupExpandedOnSorting { get; set; } = true;
        public DefaultBoolean AllowFixedGroups { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
    }
}
