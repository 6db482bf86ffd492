// Stand-in for DevExpress (not served): an editor whose value is picked from the rows of a grid in
// its drop-down (Properties.View over Properties.DataSource). The value is the picked row's
// ValueMember; the box shows its DisplayMember. Typed text that names a row's display field
// stands for that row; other typed text is kept as the value.
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class GridLookUpEditBase : PopupBaseEdit
    {
        private GridControl popupGrid;

        public GridLookUpEditBase()
        {
            Box.KeyPress += (s, e) => { if (!TextLocked && Properties.ImmediatePopup && !char.IsControl(e.KeyChar)) BeginInvoke(new MethodInvoker(ShowPopup)); };
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemGridLookUpEditBase();
        public new RepositoryItemGridLookUpEditBase Properties => (RepositoryItemGridLookUpEditBase)base.Properties;

        protected override bool ParseText(string text, out object value)
        {
            if (Properties.FindByDisplayText(text, out value)) return true;
            return base.ParseText(text, out value);
        }

        protected override string EditText(object value) => Properties.GetDisplayText(value);

        /// <summary>The grid of the drop-down, showing Properties.View.</summary>
        protected GridControl CreatePopupGrid()
        {
            popupGrid = new GridControl();
            popupGrid.Grid.CellClick += (s, e) => { if (e.RowIndex >= 0) ClosePopup(); };
            popupGrid.Grid.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { ClosePopup(); e.Handled = true; } };
            return popupGrid;
        }

        protected override Control CreatePopupControl() => CreatePopupGrid();

        protected override void OnPopupOpening()
        {
            var view = Properties.View;
            if (view.GridControl != popupGrid) { view.GridControl = popupGrid; view.SetDataSource(Properties.DataSource); }
            int index = Properties.GetIndexByKeyValue(EditValue);
            if (index >= 0) view.FocusedRowHandle = view.GetRowHandle(index);
        }

        protected override bool PopupValue(out object value)
        {
            var view = Properties.View;
            int index = view.GetDataSourceRowIndex(view.FocusedRowHandle);
            value = index >= 0 ? Properties.ValueAt(index) : null;
            return index >= 0;
        }
    }
}
