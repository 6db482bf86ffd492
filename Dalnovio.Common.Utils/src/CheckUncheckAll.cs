/*
 * Attaches a two-item menu to a DevExpress TreeList that sets one named column on every node in
 * its Nodes collection to true or false. The constructor subscribes to MouseDown, the handler
 * decides from the hit point whether to open the menu, and each menu item runs its update inside
 * BeginUpdate/EndUpdate.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Dalnovio.Common.Utils
{
    public class CheckUncheckAll
    {
        public TreeList m_treelist;
        public string m_selectedColumn;

        public CheckUncheckAll(TreeList a_treelist, string a_selectedColumn)
        {
            m_treelist = a_treelist;
            m_treelist.MouseDown += CheckUncheckedAll_MouseClick;
            m_selectedColumn = a_selectedColumn;
        }

        /// <summary>Opções Marcar todos/Desmarcar todos</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckUncheckedAll_MouseClick(Object sender, MouseEventArgs e)
        {
            TreeListHitInfo treeListHitInfo = (sender as TreeList).CalcHitInfo(e.Location);
            // Opens for any mouse button over the chosen column's header, or for a right click
            // anywhere in the list.
            if ((treeListHitInfo.HitInfoType == HitInfoType.Column && treeListHitInfo.Column.FieldName == m_selectedColumn) || (e.Button == MouseButtons.Right))
            {
                DevExpress.XtraTreeList.Menu.TreeListMenu menu = new DevExpress.XtraTreeList.Menu.TreeListMenu(m_treelist);
                var _options = new string[] { "marcar", "desmarcar" };

                foreach (var option in _options)
                {
                    var act = option;
                    menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem((act.ToCapitalize()) + " todos", (_o, _a) =>
                        {
                            m_treelist.BeginUpdate();
                            try
                            {
                                m_treelist.Nodes.ToList().ForEach(node => node[m_selectedColumn] = act == "marcar");

                                m_treelist.PostEditor();
                            }
                            finally
                            {
                                // In finally so the list resumes drawing even if a node assignment
                                // throws.
                                m_treelist.EndUpdate();
                            }
                        }));
                }
                menu.Show(e.Location);
            }
        }
    }
}
