/*
 * Wraps one WinForms control as a cell in a DevExpress table layout. The constructor stores the
 * owning row and control, then ConfigureItem adds a layout item at the row's index and the given
 * column, and sets its spans, caption, spacing and type-specific sizing. The setters return this
 * so calls can be chained, and BackToRow hands back the owning row to continue building it.
 */
using DevExpress.XtraLayout;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class TableLayoutControlRowItem
    {
        private Control Component { get; set; }

        public LayoutControlItem Item { get; set; }

        private TableLayoutControlRow Row { get; set; }

        private void ConfigureItem(int a_columnIndex, int a_columnSpan, int a_rowSpan, bool a_spacing)
        {
            Item = Row.Layout.Layout.AddItem(string.Empty, Component);
            Item.OptionsTableLayoutItem.RowIndex = Row.RowIndex;
            Item.OptionsTableLayoutItem.ColumnIndex = a_columnIndex;
            Item.OptionsTableLayoutItem.ColumnSpan = a_columnSpan;
            Item.OptionsTableLayoutItem.RowSpan = a_rowSpan;
            Item.TextLocation = DevExpress.Utils.Locations.Left;
            // A single space with TextVisible true keeps a caption area even when no label is
            // given.
            Item.Text = " ";
            Item.TextVisible = true;

            // The first control in the row gets no left gap and later ones get 10, e.g. a Controls
            // count of 0 gives 0 and a count of 2 gives 10.
            var spaceLeft = Row.Controls.Count == 0 ? 0 : 10;

            // Spacing adds a bottom gap of 10 below the item.
            if (a_spacing)
            {
                Item.Spacing = new DevExpress.XtraLayout.Utils.Padding(spaceLeft, 0, 0, 10);
            }
            else
            {
                Item.Spacing = new DevExpress.XtraLayout.Utils.Padding(spaceLeft, 0, 0, 0);
            }

            // These checks run after the defaults above, so they replace the left caption
            // location.
            if (Component is DevExpress.XtraEditors.CheckEdit)
            {
                Item.TextLocation = DevExpress.Utils.Locations.Top;
            }
            else if (Component is DevExpress.XtraTab.XtraTabControl)
            {
                // Custom constraints fix the tab control's height at 400; a width of 0 leaves the
                // width unconstrained.
                Item.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
                Item.MinSize = new System.Drawing.Size(0, 400);
                Item.MaxSize = new System.Drawing.Size(0, 400);
            }
            else if ((Component is DevExpress.XtraEditors.SimpleButton) && ((DevExpress.XtraEditors.SimpleButton)Component).Text == "Salvar")
            {
                Item.TextLocation = DevExpress.Utils.Locations.Right;
            }

            Item.AppearanceItemCaption.Font = TableLayoutControlStyle.ColumnCell();

            // The control's Tag points back to its layout item, replacing any earlier Tag value.
            Component.Tag = Item;
        }

        public TableLayoutControlRowItem(TableLayoutControlRow a_row, Control a_component, int a_columnIndex, int a_columnSpan = 1, int a_rowSpan = 1, bool a_spacing = true)
        {
            Row = a_row;
            Component = a_component;
            // Row and Component must be set first, because ConfigureItem reads both.
            ConfigureItem(a_columnIndex, a_columnSpan, a_rowSpan, a_spacing);
        }

        public TableLayoutControlRowItem SetRowHeight(int a_height)
        {
            // The height applies to the whole row, so every item in it is affected.
            Row.Row.SizeType = System.Windows.Forms.SizeType.Absolute;
            Row.Row.Height = a_height;
            return this;
        }

        /// <summary>
        /// Deve ser utilizado para controles que desejam mater a altura minima, 
        /// porém esticar caso tenha espaço na tela.
        /// </summary>
        public TableLayoutControlRowItem SetWithNoMaxSizeTabControl()
        {
            Item.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            Item.MinSize = new System.Drawing.Size(0, 400);
            // A MaxSize height of 0 removes the upper limit, so only the 400 minimum stays.
            Item.MaxSize = new System.Drawing.Size(0, 0);
            return this;
        }

        public TableLayoutControlRowItem SetItemText(string a_text, bool a_textVisible = true, bool a_right = false)
        {
            Item.Text = a_text;
            Item.TextVisible = a_textVisible;

            if (a_right)
                Item.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;

            return this;
        }

        public TableLayoutControlRow BackToRow()
        {
            return Row;
        }

        public TableLayoutControlRowItem NoSpacing()
        {
            Item.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            return this;
        }

        /// <summary>
        /// The arguments follow Padding's order; with all defaults this equals NoSpacing.
        /// </summary>
        public TableLayoutControlRowItem SetSpacing(int left = 0, int rigth = 0, int top = 0, int bottom = 0)
        {
            Item.Spacing = new DevExpress.XtraLayout.Utils.Padding(left, rigth, top, bottom);
            return this;
        }
    }
}
