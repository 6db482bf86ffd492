/*
 * Returns a new GridControl with the given name and docking. By default it fills its parent and
 * has an empty name, and no view or data source is set.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilGridControl
    {
        public GridControl Create(string a_name = "", DockStyle a_dock = System.Windows.Forms.DockStyle.Fill)
        {
            return new GridControl()
            {
                Name = a_name,
                Dock = a_dock
            };
        }

    }


}
