/*
 * Wraps a DevExpress GridControl and its GridView behind IYodaControlWrapper, so view code can
 * bind data, manage columns, focus, selection, events, grouping and export without touching the
 * grid types. The constructor builds the grid and its view once, and nearly every member forwards
 * to that view or control. ConfigureViewMode reads a grouping attribute from the entity's
 * properties, groups the grid by the matching column, then expands the groups and best-fits the
 * columns. The double-click handler is kept in a property so that UnsetDoubleClick can detach the
 * same delegate that SetDoubleClick attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.Framework.TableLayoutControl;
using System.Windows.Forms;
using System.Reflection;
using DevExpress.XtraGrid.Columns;
using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewWrapperGridControl : IYodaControlWrapper
    {
        private GridControl ViewGridControl { get; set; }
        private GridView ViewGridView { get; set; }
        private string Caption { get; set; }

        /// <summary>
        /// Holds the last handler given to SetDoubleClick; a second call overwrites it, so
        /// UnsetDoubleClick removes only the latest one while any earlier handler stays attached to
        /// the view.
        /// </summary>
        protected EventHandler DoubleCLick { get; set; }

        /// <summary>
        /// The grid is docked to fill its container and gets a new view attached; within this class
        /// the caption is read only by Export, which passes it to the export confirmation.
        /// </summary>
        public YodaViewWrapperGridControl(string a_Caption)
        {
            this.ViewGridControl = LayoutControlComponentDesigner.GridControl().Create("", DockStyle.Fill);
            this.ViewGridView = LayoutControlComponentDesigner.GridView().Create(this.ViewGridControl, "");
            this.Caption = a_Caption;
        }

        public void SetCaption(string caption) {
            this.Caption = caption;
        }

        public Control GetControl()
        {
            return this.ViewGridControl;

        }
        /// <summary>
        /// The view's data is refreshed before best-fit runs through YodaExtensionControl.UpdateUI,
        /// so column widths are measured against the refreshed rows.
        /// </summary>
        public void RefreshData()
        {
            this.ViewGridView.RefreshData();
            YodaExtensionControl.UpdateUI(ViewGridView.GridControl, () =>
            {
                this.ViewGridView.BestFitColumns();
            });
        }
        public void SetDataSource(BindingSource a_dataSource)
        {
            this.ViewGridControl.DataSource = a_dataSource;
        }
        public void SetVisible(bool a_visible)
        {
            this.ViewGridControl.Visible = a_visible;
        }
        public void RefreshRow(int a_row)
        {
            this.ViewGridView.RefreshRow(a_row);
        }
        public int FocusedRowHandle()
        {
            return this.ViewGridView.FocusedRowHandle;
        }
        public int TopRowIndex()
        {
            return this.ViewGridView.TopRowIndex;
        }
        public void SetFocusedRowHandle(int a_row)
        {
            this.ViewGridView.FocusedRowHandle = a_row;
        }
        public void SetMouseEventHandler(MouseEventHandler a_event)
        {
            this.ViewGridView.MouseMove += a_event;
        }
        public void SetTopRowChangedEventHandler(EventHandler a_event)
        {
            this.ViewGridView.TopRowChanged += a_event;
        }
        public void SetRowCellStyleEventHandler(RowCellStyleEventHandler a_event)
        {
            this.ViewGridView.RowCellStyle += a_event;
        }
        public void SetFocusChangedEventHandler2(FocusedRowChangedEventHandler a_event)
        {
            this.ViewGridView.FocusedRowChanged += a_event;
        }

        public GridColumnCollection GetColumns()
        {
            return this.ViewGridView.Columns;
        }
        /// <summary>
        /// The argument is written straight into ShowColumnHeaders, so true shows the headers and
        /// false hides them.
        /// </summary>
        public void HideColumnHeader(bool a_visible)
        {
            ViewGridView.OptionsView.ShowColumnHeaders = a_visible;
        }
        /// <summary>
        /// The point is hit-tested against the view; InRowCell is true only when the point lies
        /// over a data cell, not a header, group row or empty area.
        /// </summary>
        public bool InfoRowCell(Point a_point)
        {
            return ViewGridView.CalcHitInfo(a_point).InRowCell;
        }
        public int InfoRowHandle(Point a_point)
        {
            return ViewGridView.CalcHitInfo(a_point).RowHandle;
        }
        public int GetColumnCount()
        {
            return this.ViewGridView.Columns.Count;
        }
        /// <summary>
        /// The object is converted with as, so anything that is not a GridColumn reaches
        /// Columns.Add as null, whereas RemoveColumn casts directly and throws InvalidCastException
        /// for such input.
        /// </summary>
        public void AddColumn(object a_column)
        {
            this.ViewGridView.Columns.Add(a_column as GridColumn);
        }
        public void RemoveColumn(object a_column)
        {
            this.ViewGridView.Columns.Remove((GridColumn)a_column);
        }

        /// <summary>
        /// The column is found by caption, not field name; when no caption matches, nothing
        /// changes. With the default argument the column is hidden.
        /// </summary>
        public void ChangeVisibilityColumn(string a_columnName, bool a_visibility = false)
        {
            GridColumn _column = (GridColumn)GetColumn(a_columnName);

            if (_column != null)
                _column.Visible = a_visibility;
        }

        public object GetColumn(int a_index)
        {
            return this.ViewGridView.Columns[a_index];
        }
        /// <summary>
        /// Linear, case-sensitive search on Caption; if several columns share a caption the first
        /// wins, and null is returned when none matches.
        /// </summary>
        public object GetColumn(string a_columnName)
        {
            foreach (GridColumn c in ViewGridView.Columns)
            {
                if (c.Caption == a_columnName)
                    return c;
            }

            return null;
        }
        public object NewColumn(string a_caption, string a_fieldName)
        {
            return LayoutControlComponentDesigner.GridView().CreateColumn(this.ViewGridView, a_caption, a_fieldName);
        }
        public void SetColumnVisible(int a_index, bool a_visible)
        {
            this.ViewGridView.Columns[a_index].Visible = a_visible;
        }
        public string GetColumnFieldName(int a_index)
        {
            return this.ViewGridView.Columns[a_index].FieldName;
        }
        public void SetRepositoryItem(int a_index, RepositoryItem a_repository)
        {
            this.ViewGridView.Columns[a_index].ColumnEdit = a_repository;
        }
        /// <summary>
        /// Matches on FieldName; First throws InvalidOperationException when no column has that
        /// field name, and only the first match receives the editor.
        /// </summary>
        public void SetRepositoryItem(string a_fieldName, RepositoryItem a_repository)
        {
            this.ViewGridView.Columns
                .Where(x => x.FieldName == a_fieldName)
                .First()
                .ColumnEdit = a_repository;
        }
        public void ClearColumns()
        {
            this.ViewGridView.Columns.Clear();
        }
        /// <summary>
        /// Only the first property that carries YodaViewGroupAttribute is used; an entity with no
        /// such property leaves the grid unchanged.
        /// </summary>
        public void ConfigureViewMode(YodaEntity a_entity)
        {
            if (a_entity.GetType().GetProperties().Where(x => x.GetCustomAttributes(typeof(YodaViewGroupAttribute), true).Count() > 0).Count() > 0)
            {
                this.ViewGridView.OptionsView.ShowGroupExpandCollapseButtons = true;

                var e = a_entity.GetType().GetProperties().Where(x => x.GetCustomAttributes(typeof(YodaViewGroupAttribute), true).Count() > 0).First();
                YodaViewGroupAttribute Attr = (YodaViewGroupAttribute)e.GetCustomAttributes(typeof(YodaViewGroupAttribute), true).First();

                string PrefixFieldName = string.Empty;
                // A class-typed property other than string is treated as a nested object, so a dot
                // is added: property Order with attribute FieldName Id gives the column field
                // Order.Id. For a string or value-type property, the property name and FieldName
                // are joined with no separator.
                if (e.PropertyType.IsClass && e.PropertyType.Name != "String")
                {
                    PrefixFieldName = e.Name + ".";
                }
                else
                    PrefixFieldName = e.Name;

                // BeginSort and EndSort bracket the regrouping so the view re-sorts once, and the
                // finally block makes EndSort run even when First throws because no column has the
                // built field name.
                this.ViewGridView.BeginSort();

                try
                {
                    // Grouping is cleared first so that the matched column, set to group index 0,
                    // becomes the only group level.
                    this.ViewGridView.ClearGrouping();
                    GridColumn i = this.ViewGridView.Columns.Where(x => x.FieldName == (PrefixFieldName + Attr.FieldName)).First();
                        i.GroupIndex = 0;
                }
                finally
                {
                    this.ViewGridView.EndSort();
                }
                this.ExpandGroup();
            }
        }
        /// <summary>
        /// Groups are expanded before best-fit, so the widths are computed with the expanded rows
        /// present.
        /// </summary>
        public void ExpandGroup()
        {
            YodaExtensionControl.UpdateUI(ViewGridView.GridControl, () =>
            {
                this.ViewGridView.ExpandAllGroups();
            });

            YodaExtensionControl.UpdateUI(ViewGridView.GridControl, () =>
            {
                this.ViewGridView.BestFitColumns();
            });
        }
        public void SetDoubleClick(EventHandler click)
        {
            this.DoubleCLick = click;
            this.ViewGridView.DoubleClick += this.DoubleCLick;
        }
        public void UnsetDoubleClick()
        {
            this.ViewGridView.DoubleClick -= this.DoubleCLick;
        }

        public void SetNodeCellStyleEventHandler(GetCustomNodeCellStyleEventHandler a_event)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The grid is exported only when ConfirmaExportacao returns true and yields a non-empty
        /// path; the .xlsx write runs inside Util.Runner.RunWithErrorHandling.
        /// </summary>
        public void Export()
        {
            string PathExportacao;
            if (YodaUtilExportacao.ConfirmaExportacao(this.Caption, out PathExportacao))
            {
                if (!String.IsNullOrEmpty(PathExportacao))
                    Util.Runner.RunWithErrorHandling(() =>
                    {
                        this.ViewGridView.ExportToXlsx(PathExportacao);
                    });
            }
        }

        /// <summary>
        /// With true, rows are chosen through a checkbox column and several can be selected; with
        /// false, multi-select is turned off and only one row at a time can be selected.
        /// </summary>
        public void EnableCheck(bool useCheck)
        {
            ViewGridView.OptionsSelection.MultiSelect = useCheck;
            ViewGridView.OptionsSelection.MultiSelectMode = useCheck ? GridMultiSelectMode.CheckBoxRowSelect : GridMultiSelectMode.RowSelect;
        }

        /// <summary>
        /// Returns the row handles of the selected rows, as reported by the view.
        /// </summary>
        public int[] GetSelectedRows()
        {
            return ViewGridView.GetSelectedRows();
        }
    }
}
