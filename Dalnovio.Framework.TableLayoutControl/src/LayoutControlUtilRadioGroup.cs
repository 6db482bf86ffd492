/*
 * Creates a borderless, transparent RadioGroup with no text and a set number of columns.
 * AddControl appends one item and returns the helper, so calls chain as helper.AddControl(g,
 * a).AddControl(g, b).
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilRadioGroup
    {
        public RadioGroup Create(int a_columns)
        {
            RadioGroup _groupControl = new RadioGroup();
            _groupControl.Text = string.Empty;
            _groupControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _groupControl.BackColor = System.Drawing.Color.Transparent;
            // Items flow across this many columns; with 2 columns, four items sit in two rows.
            _groupControl.Properties.Columns = a_columns;
            _groupControl.Visible = true;
            return _groupControl;
        }

        public LayoutControlUtilRadioGroup AddControl(RadioGroup a_groupControl, DevExpress.XtraEditors.Controls.RadioGroupItem a_item)
        {
            a_groupControl.Properties.Items.Add(a_item);
            return this;
        }
    }
}
