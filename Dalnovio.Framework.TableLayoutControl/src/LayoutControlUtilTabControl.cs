/*
 * Create returns an empty tab control. CreateTab makes a page with the given caption, appends it
 * after any pages already there, and returns it so the caller can fill it with controls.
 */
using DevExpress.XtraTab;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilTabControl
    {
        public XtraTabControl Create()
        {
            return new XtraTabControl();
        }

        public XtraTabPage CreateTab(XtraTabControl a_tabControl, string a_caption)
        {
            XtraTabPage _page = new XtraTabPage();
            _page.Text = a_caption;
            a_tabControl.TabPages.Add(_page);
            return _page;
        }
    }
}
