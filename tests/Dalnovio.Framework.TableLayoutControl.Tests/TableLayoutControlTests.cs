// The edit-form layout: a 12-column table of editors built with TableLayoutControlDesigner, shown
// in a window; items sit in their columns, hidden items take no room.
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;
using Xunit;

public class TableLayoutControlTests
{
    [Fact]
    public void FormPlacesItemsInTheirColumnsAndHidesItems()
    {
        // The 3 matches the three GetRow calls below; the fourth GetRow at the end is expected to
        // throw.
        var designer = new TableLayoutControlDesigner(3);
        var name = LayoutControlComponentDesigner.TextEdit().Create();
        var date = LayoutControlComponentDesigner.DateEdit().Create();
        var notes = LayoutControlComponentDesigner.MemoEdit().Create();
        var active = LayoutControlComponentDesigner.CheckEdit().Create("Ativo");
        // Columns are 1-based: the name starts at column 1 and spans 8, the date starts at 9 and
        // spans 4, filling 8 + 4 = 12; notes span the whole second row.
        designer.GetRow().NewItem(name, 1, 8, 1).SetItemText("Nome").BackToRow()
                         .NewItem(date, 9, 4, 1).SetItemText("Data").BackToRow().BackToLayoutControl()
                .GetRow().NewItem(notes, 1, 12, 1).BackToRow().BackToLayoutControl()
                .GetRow().NewItem(active, 1, 6, 1);

        using (var form = new Form { Width = 900, Height = 600 })
        {
            form.Controls.Add(designer.Layout);
            form.Show();
            Application.DoEvents();
            // Expected edges are checked against width / 12. For a width of 900 a column is 75, so
            // the name's right edge must fall between 525 and 600.
            double width = designer.Layout.ClientSize.Width, column = width / 12;

            Assert.InRange(name.Left, 0, column);
            Assert.InRange(name.Right, 7 * column, 8 * column);
            Assert.InRange(date.Left, 8 * column, 9 * column);
            Assert.InRange(date.Right, 11 * column, width);
            Assert.True(notes.Top >= name.Bottom && notes.Width > 10 * column);
            int activeTop = active.Top;

            // Hiding the notes row is expected to pull the active check box up, since a hidden
            // item takes no room; the date's caption is renamed in the same pass.
            designer.ShowHideControl(notes, true);
            designer.SetItemText(date, "Nascimento", true);
            Application.DoEvents();
            Assert.False(notes.Visible);
            Assert.True(active.Top < activeTop);
            Assert.Equal("Nascimento", designer.Layout.GetItemByControl(date).Text);
            Assert.Throws<System.Exception>(() => designer.GetRow());
        }
    }
}
