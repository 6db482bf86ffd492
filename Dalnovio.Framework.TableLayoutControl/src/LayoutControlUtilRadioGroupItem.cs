/*
 * Creates a radio group item that carries only its description. Its Value is left unset here.
 */
using DevExpress.XtraEditors;
namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilRadioGroupItem
    {
        public DevExpress.XtraEditors.Controls.RadioGroupItem Create(string a_description)
        {
            return new DevExpress.XtraEditors.Controls.RadioGroupItem()
            {
                Description = a_description
            };
        }
    }
}
