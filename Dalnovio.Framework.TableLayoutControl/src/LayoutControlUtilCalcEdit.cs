/*
 * Builds a calculator editor with the edit font and a two-decimal numeric display, such as 1234.5
 * shown as 1,234.50 where the culture groups with commas. It also has a key filter that lets only
 * control keys, digits and '.' through.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilCalcEdit
    {
        public CalcEdit Create()
        {
            CalcEdit _calcEdit = new CalcEdit();
            _calcEdit.Font = TableLayoutControlStyle.ComponentViewEdit();
            _calcEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            _calcEdit.Properties.DisplayFormat.FormatString = "N2";
            _calcEdit.KeyPress += new KeyPressEventHandler((sender, e) =>
            {
                // Keys such as '-' or ',' are marked handled and dropped, so the user cannot type
                // negative values or comma decimals.
                if (!(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || (e.KeyChar == '.')))
                {
                    e.Handled = true;
                }
            }
            );

            return _calcEdit;
        }


    }
}
