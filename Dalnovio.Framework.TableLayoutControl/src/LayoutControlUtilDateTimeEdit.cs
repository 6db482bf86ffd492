/*
 * Builds a DateEdit whose mask makes the user enter two-digit day and month, four-digit year, and
 * 24-hour hours and minutes. The same mask formats the displayed value. Enter moves focus to the
 * next control, and a_enable sets whether the editor starts enabled.
 */
using DevExpress.XtraEditors;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilDateTimeEdit
    {
        public DevExpress.XtraEditors.DateEdit Create(bool a_enable = true)
        {
            DevExpress.XtraEditors.DateEdit _dateEdit = new DevExpress.XtraEditors.DateEdit();
            _dateEdit.Font = TableLayoutControlStyle.ComponentViewEdit();
            _dateEdit.Properties.Mask.EditMask = "dd/MM/yyyy HH:mm";
            _dateEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            _dateEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            _dateEdit.EnterMoveNextControl = true;
            _dateEdit.Enabled = a_enable;

            return _dateEdit;
        }
    }
}
