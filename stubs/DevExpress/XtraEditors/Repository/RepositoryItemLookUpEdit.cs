// Stand-in for DevExpress (not served): the settings of a lookup editor: the rows to pick from
// (DataSource), the field that is the value (ValueMember; KeyMember when that is empty), the
// field shown for it (DisplayMember) and the columns of the drop-down list.
using System;
using System.Collections;
using System.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemLookUpEdit : RepositoryItemPopupBase
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
        public string KeyMember { get; set; } = "";
        public bool ShowFooter { get; set; } = true;
        public bool PopupSizeable { get; set; } = true;
        public Size PopupFormMinSize { get; set; }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

        /// <summary>The value a row of the data source stands for.</summary>
        internal object ValueOf(object row) => ColumnView.ReadField(row, ValueMember.Length > 0 ? ValueMember : KeyMember);

        /// <summary>The row holding the value is shown by its display field.</summary>
        protected override string FormatValue(object editValue)
        {
            if (editValue != null && DataSource is IEnumerable rows && DisplayMember.Length > 0)
                foreach (var row in rows)
                    if (Equals(ValueOf(row), editValue)) return Convert.ToString(ColumnView.ReadField(row, DisplayMember));
            return base.FormatValue(editValue);
        }
    }
}
