// Stand-in for DevExpress (not served): a column of a TreeList: the field it shows, caption,
// place, width, the editor settings that format its cells and the header image (from the tree
// list's ColumnsImageList).
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        private string caption = "", fieldName = "";
        private int visibleIndex = -1, width = 75;
        private RepositoryItem columnEdit;

        internal TreeList TreeList { get; set; }

        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string Caption { get => caption; set { caption = value ?? ""; Changed(); } }
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        public string GetCaption() => caption.Length > 0 ? caption : fieldName;

        public bool Visible { get => visibleIndex >= 0; set { if (value != Visible) VisibleIndex = value ? int.MaxValue : -1; } }

        /// <summary>Place among the shown columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get => visibleIndex;
            set { if (TreeList != null) TreeList.MoveColumn(this, value); else visibleIndex = value < 0 ? -1 : value == int.MaxValue ? 0 : value; }
        }

        internal void SetVisibleIndex(int index) => visibleIndex = index;

        public int Width { get => width; set { width = value; Changed(); } }
        public int MinWidth { get; set; } = 20;
        /// <summary>The header's image in the tree list's ColumnsImageList (-1: none), and where it stands.</summary>
        public int ImageIndex { get; set; } = -1;
        public StringAlignment ImageAlignment { get; set; }
        public RepositoryItem ColumnEdit { get => columnEdit; set { columnEdit = value; Changed(); } }
        public FormatInfo Format { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();

        public string GetDisplayText(object value) => columnEdit != null ? columnEdit.GetDisplayText(value) : Format.GetDisplayText(value);

        public void BestFit() => TreeList?.BestFitColumns();

        private void Changed() => TreeList?.ColumnsChanged();

        public override string ToString() => GetCaption();
    }
}
