/*
 * Adapts a caller-supplied SearchLookUpEdit to IYodaControlWrapper, so code written against that
 * interface can show, hide, bind and refresh a lookup editor the same way it handles a grid.
 * Binding and refreshing go through the editor's Properties.DataSource, which holds the lookup
 * list. ExpandGroup and SetDoubleClick return without acting on the control.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewWrapperGridLookUpEdit : IYodaControlWrapper
    {
        private SearchLookUpEdit ViewControl { get; set; }

        /// <summary>
        /// The editor is not created here; the instance passed in is kept as is, so all of its
        /// configuration comes from the caller.
        /// </summary>
        public YodaViewWrapperGridLookUpEdit(SearchLookUpEdit a_control)
        {
            this.ViewControl = a_control;
        }

        public void SetFocusChangedEventHandler2(object sender, FocusedRowChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        public Control GetControl()
        {
            return this.ViewControl;

        }
        /// <summary>
        /// The current source is saved, set to null and then restored, so the editor rebinds to the
        /// same object and picks up changes made inside it; Refresh then repaints the control. If
        /// the source was null it stays null.
        /// </summary>
        public void RefreshData()
        {
            object _datasource = this.ViewControl.Properties.DataSource;
            this.ViewControl.Properties.DataSource = null;
            this.ViewControl.Properties.DataSource = _datasource;
            this.ViewControl.Refresh();
        }
        /// <summary>
        /// Sets the lookup's list source, not the editor's edit value, so binding data does not
        /// change the current selection through this call.
        /// </summary>
        public void SetDataSource(BindingSource a_dataSource)
        {
            this.ViewControl.Properties.DataSource = a_dataSource;
        }
        public void SetVisible(bool a_visible)
        {
            this.ViewControl.Visible = a_visible;
        }
        public void RefreshRow(int a_row)
        {
            throw new NotImplementedException();
        }
        public int FocusedRowHandle()
        {
            throw new NotImplementedException();
        }
        public int TopRowIndex()
        {
            throw new NotImplementedException();
        }
        public void SetFocusedRowHandle(int a_row)
        {
            throw new NotImplementedException();
        }
        public void SetMouseEventHandler(MouseEventHandler a_event)
        {
            throw new NotImplementedException();
        }
        public void SetTopRowChangedEventHandler(EventHandler a_event)
        {
            throw new NotImplementedException();
        }
        public void SetRowCellStyleEventHandler(RowCellStyleEventHandler a_event)
        {
            throw new NotImplementedException();
        }
        public void SetFocusChangedEventHandler2(FocusedRowChangedEventHandler a_event)
        {
            throw new NotImplementedException();
        }

        public GridColumnCollection GetColumns()
        {
            throw new NotImplementedException();
        }
        public void HideColumnHeader(bool a_visible)
        {
            throw new NotImplementedException();
        }
        public bool InfoRowCell(Point a_point)
        {
            throw new NotImplementedException();

        }
        public int InfoRowHandle(Point a_point)
        {
            throw new NotImplementedException();

        }
        public int GetColumnCount()
        {
            throw new NotImplementedException();
        }
        public void AddColumn(object a_column)
        {
            throw new NotImplementedException();
        }
        public object NewColumn()
        {
            throw new NotImplementedException();
        }
        public object GetColumn(int a_index)
        {
            throw new NotImplementedException();
        }
        public void SetColumnVisible(int a_index, bool a_visible)
        {
            throw new NotImplementedException();
        }
        public string GetColumnFieldName(int a_index)
        {
            throw new NotImplementedException();
        }
        public void SetRepositoryItem(int a_index, RepositoryItem a_repository)
        {
            throw new NotImplementedException();
        }
        public object NewColumn(string a_caption, string a_fieldName)
        {
            throw new NotImplementedException();
        }
        public void SetRepositoryItem(string a_fieldName, RepositoryItem a_repository)
        {
            throw new NotImplementedException();
        }
        public void ClearColumns()
        {
            throw new NotImplementedException();
        }
        public void ConfigureViewMode(YodaEntity a_entity)
        {
            throw new NotImplementedException();
        }
        public object GetColumn(string a_columnName)
        {
            throw new NotImplementedException();
        }
        public void ChangeVisibilityColumn(string a_columnName, bool a_visibility = false)
        {
            throw new NotImplementedException();
        }
        public void ExpandGroup()
        {

        }

        public void SetDoubleClick(EventHandler click)
        {

        }

        public void SetNodeCellStyleEventHandler(GetCustomNodeCellStyleEventHandler a_event)
        {
            throw new NotImplementedException();
        }

        public void Export()
        {
            throw new NotImplementedException();
        }

        public void EnableCheck(bool useCheck)
        {
            throw new NotImplementedException();
        }

        public int[] GetSelectedRows()
        {
            throw new NotImplementedException();
        }


        public void UnsetDoubleClick()
        {
            throw new NotImplementedException();
        }
    }
}
