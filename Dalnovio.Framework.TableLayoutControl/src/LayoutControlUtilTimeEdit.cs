/*
 * Builds a TimeEdit with the edit font and a 24-hour hours-and-minutes mask that also formats the
 * display. Seconds are therefore neither shown nor typed.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilTimeEdit
    {
        public TimeEdit Create()
        {
            TimeEdit _spin = new TimeEdit();
            _spin.Font = TableLayoutControlStyle.ComponentViewEdit();
            // HH is the 24-hour form, so an afternoon time reads 14:05 rather than 2:05.
            _spin.Properties.Mask.EditMask = "HH:mm";
            _spin.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            _spin.Properties.Mask.UseMaskAsDisplayFormat = true;
            return _spin;
        }
    }
}
