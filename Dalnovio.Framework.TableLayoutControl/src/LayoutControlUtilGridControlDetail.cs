/*
 * Wraps a grid in nested group controls with an optional button toolbar above it. The toolbar
 * group collects any of the new, alter and remove buttons that are given, each docked left. The
 * toolbar is attached to the master group at the top only if at least one button exists. The grid
 * fills its own group, which then fills the master group, so the grid takes the space the toolbar
 * leaves. The master group is returned for the caller to place.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilGridControlDetail
    {
        public GroupControl Create(GridControl a_gridControl, GridView a_gridView, SimpleButton sb_new = null, SimpleButton sb_alter = null, SimpleButton sb_remove = null)
        {
            GroupControl _groupMaster = LayoutControlComponentDesigner.GroupControl().Create(0, 0, true);
            GroupControl _groupToolBar = LayoutControlComponentDesigner.GroupControl().Create(30, 0, true);
            GroupControl _groupGrid = LayoutControlComponentDesigner.GroupControl().Create(0, 0, true);

            if (sb_new != null)
            {
                LayoutControlComponentDesigner.GroupControl().AddControl(_groupToolBar, sb_new, DockStyle.Left);
            }

            if (sb_alter != null)
            {
                LayoutControlComponentDesigner.GroupControl().AddControl(_groupToolBar, sb_alter, DockStyle.Left);
            }

            if (sb_remove != null)
            {
                LayoutControlComponentDesigner.GroupControl().AddControl(_groupToolBar, sb_remove, DockStyle.Left);
            }

            // With all three buttons null, the toolbar group is never attached and the grid group
            // fills the whole master.
            if (sb_new != null || sb_alter != null || sb_remove != null)
            {
                LayoutControlComponentDesigner.GroupControl().AddControl(_groupMaster, _groupToolBar, DockStyle.Top);
            }

            LayoutControlComponentDesigner.GroupControl().AddControl(_groupGrid, a_gridControl, DockStyle.Fill);

            LayoutControlComponentDesigner.GroupControl().AddControl(_groupMaster, _groupGrid, DockStyle.Fill);
            return _groupMaster;
        }
    }
}
