// Stand-in for DevExpress (not served): a column of a grid view: the field it shows (a property
// path such as "Cliente.Nome", or a data column), its caption, place, width, the editor settings
// that format its cells, grouping and sorting. Changes are shown by the owning view.
using System;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private string caption = "", fieldName = "";
        private int visibleIndex = -1, width = 75, groupIndex = -1, sortIndex = -1, maxWidth;
        private ColumnSortOrder sortOrder;
        private RepositoryItem columnEdit;
        private Views.Base.ShowButtonModeEnum showButtonMode;

        public GridColumn()
        {
            AppearanceCell.Changed += (s, e) => Changed();
            AppearanceHeader.Changed += (s, e) => Changed();
        }

        internal Views.Base.ColumnView View { get; set; }

        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public string Caption { get => caption; set { caption = value ?? ""; Changed(); } }
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        public string GetCaption() => caption.Length > 0 ? caption : fieldName;

        public bool Visible
        {
            get => visibleIndex >= 0;
            set { if (value == Visible) return; VisibleIndex = value ? int.MaxValue : -1; }
        }

        /// <summary>Place among the shown columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get => visibleIndex;
            set { if (View != null) View.MoveColumn(this, value); else visibleIndex = value < 0 ? -1 : value == int.MaxValue ? 0 : value; }
        }

        internal void SetVisibleIndex(int index) => visibleIndex = index;

        public int Width { get => width; set { width = value; Changed(); } }
        public int MinWidth { get; set; } = 20;
        /// <summary>Widest the column may be (0: no limit).</summary>
        public int MaxWidth { get => maxWidth; set { maxWidth = value; Changed(); } }
        /// <summary>ShowAlways: a button editor's button stands in every cell, not only in the one being edited.</summary>
        public Views.Base.ShowButtonModeEnum ShowButtonMode { get => showButtonMode; set { showButtonMode = value; Changed(); } }
        public RepositoryItem ColumnEdit { get => columnEdit; set { columnEdit = value; Changed(); } }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();

        /// <summary>Place among the grouping columns; -1: the column does not group.</summary>
        public int GroupIndex { get => groupIndex; set { groupIndex = value; View?.OnDataShapeChanged(); } }
        public ColumnSortOrder SortOrder { get => sortOrder; set { sortOrder = value; if (value != ColumnSortOrder.None && sortIndex < 0) sortIndex = 0; View?.OnDataShapeChanged(); } }
        public int SortIndex { get => sortIndex; set { sortIndex = value; View?.OnDataShapeChanged(); } }

        /// <summary>The text a cell shows for a value: the column's editor, else its display format.</summary>
        public string GetDisplayText(object value)
            => columnEdit != null ? columnEdit.GetDisplayText(value) : DisplayFormat.GetDisplayText(value);

        public void BestFit() => (View as Views.Grid.GridView)?.BestFitColumn(this);

        private void Changed() => View?.OnColumnChanged(this);

        public override string ToString() => GetCaption();
    }
}
