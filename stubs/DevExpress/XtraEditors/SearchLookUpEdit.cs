// Stand-in for DevExpress (not served): a lookup editor whose drop-down has a find box ("teFind",
// with its button "btFind", laid out by a LayoutControl) over the grid; the text typed in the find
// box keeps only the rows that show it.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Builds the drop-down as a panel with a find box and button laid out above the grid. Typing
    /// or clicking the button filters the view by the box's text. Down moves focus to the grid, and
    /// Enter closes the popup.
    /// </summary>
    public class SearchLookUpEdit : GridLookUpEditBase
    {
        private TextEdit find;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSearchLookUpEdit();
        public new RepositoryItemSearchLookUpEdit Properties => (RepositoryItemSearchLookUpEdit)base.Properties;

        protected override Control CreatePopupControl()
        {
            var panel = new Panel();
            var grid = CreatePopupGrid();
            grid.Dock = DockStyle.Fill;
            find = new TextEdit { Name = "teFind", EditValue = "" };
            var button = new SimpleButton { Name = "btFind", Text = "Buscar", AllowFocus = false };
            var bar = new LayoutControl { Dock = DockStyle.Top };
            bar.Root.LayoutMode = XtraLayout.Utils.LayoutMode.Table;
            bar.Root.OptionsTableLayoutGroup.ColumnDefinitions.Add(new ColumnDefinition());
            bar.Root.OptionsTableLayoutGroup.ColumnDefinitions.Add(new ColumnDefinition { SizeType = SizeType.Absolute, Width = 70 });
            bar.Root.OptionsTableLayoutGroup.RowDefinitions.Add(new RowDefinition());
            bar.AddItem("", find).TextVisible = false;
            var item = bar.AddItem("", button);
            item.TextVisible = false;
            item.OptionsTableLayoutItem.ColumnIndex = 1;
            bar.Height = find.Height + 6;
            find.EditValueChanged += (s, e) => Properties.View.ApplyFindFilter(find.Text);
            find.KeyDown += (s, e) => { if (e.KeyCode == Keys.Down) { grid.Focus(); e.Handled = true; } else if (e.KeyCode == Keys.Enter) { ClosePopup(); e.Handled = true; } };
            button.Click += (s, e) => Properties.View.ApplyFindFilter(find.Text);
            panel.Controls.Add(grid);
            panel.Controls.Add(bar);
            return panel;
        }

        protected override Size DefaultPopupSize => new Size(System.Math.Max(Width, 300), 300);
    }
}
