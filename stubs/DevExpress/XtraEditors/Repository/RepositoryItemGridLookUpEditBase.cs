// Stand-in for DevExpress (not served): the settings of a grid lookup: the rows to pick from
// (DataSource), the field shown (DisplayMember), the field that is the value (ValueMember), the
// key field rows are found by (KeyMember) and the grid view of the drop-down.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemGridLookUpEditBase : RepositoryItemPopupBase
    {
        private object dataSource;
        private string displayMember = "", valueMember = "";

        public RepositoryItemGridLookUpEditBase() { View = CreateViewInstance(); }

        protected virtual GridView CreateViewInstance() => new GridView();

        public GridView View { get; }
        public object DataSource { get => dataSource; set { dataSource = value; View.SetDataSource(value); OnPropertiesChanged(); } }
        public string DisplayMember { get => displayMember; set { displayMember = value ?? ""; OnPropertiesChanged(); } }
        public string ValueMember { get => valueMember; set { valueMember = value ?? ""; OnPropertiesChanged(); } }
        public string KeyMember { get; set; } = "";
        public bool ShowFooter { get; set; } = true;
        public bool ImmediatePopup { get; set; }
        public bool AutoComplete { get; set; } = true;
        public bool ShowClearButton { get; set; } = true;
        public bool ShowAddNewButton { get; set; }

        private IList Rows => dataSource is IListSource ls ? ls.GetList() : dataSource as IList;

        /// <summary>Index (in the data source) of the row whose key field holds the value; -1 if none.</summary>
        public int GetIndexByKeyValue(object keyValue) => IndexOf(KeyMember.Length > 0 ? KeyMember : ValueMember, keyValue);


        internal int IndexOf(string field, object value)
        {
            var rows = Rows;
            if (rows == null || value == null) return -1;
            for (int i = 0; i < rows.Count; i++)
            {
                var v = ColumnView.ReadField(rows[i], field);
                if (Equals(v, value) || (v != null && v.ToString() == value.ToString())) return i;
            }
            return -1;
        }

        /// <summary>The value of the row at an index of the data source.</summary>
        internal object ValueAt(int index) => ColumnView.ReadField(Rows?[index], ValueMember.Length > 0 ? ValueMember : KeyMember);

        /// <summary>The row holding the value is shown by its display field.</summary>
        protected override string FormatValue(object editValue)
        {
            int i = IndexOf(ValueMember.Length > 0 ? ValueMember : KeyMember, editValue);
            if (i >= 0 && displayMember.Length > 0) return Convert.ToString(ColumnView.ReadField(Rows[i], displayMember));
            return base.FormatValue(editValue);
        }

        /// <summary>The value of the row whose display field reads as the text; false if none.</summary>
        internal bool FindByDisplayText(string text, out object value)
        {
            value = null;
            int i = IndexOf(displayMember.Length > 0 ? displayMember : ValueMember, text);
            if (i < 0) return false;
            value = ValueAt(i);
            return true;
        }
    }
}
