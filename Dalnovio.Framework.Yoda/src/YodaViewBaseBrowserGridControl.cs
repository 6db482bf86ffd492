/*
 * Configures a browser grid's columns and layout mode through the layout view's control wrapper,
 * and adds hover highlighting and focus-follows-scroll behaviour. The constructor builds columns
 * from a new Entity plus its custom-field columns, sets the view mode and applies the given layout
 * mode. RegisterEvents then attaches top-row, mouse-move and row-cell-style handlers. Mouse
 * movement updates the hot-tracked row, whose setter repaints the old and new rows and switches
 * the cursor, and the style handler paints that row grey unless it is focused. When the grid
 * scrolls, focus moves so the focused row stays among the visible rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Resource;

namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBaseBrowserGridControl<Entity> where Entity : YodaEntity, new()
    {
        #region Properties

        private YodaLayoutViewBaseBrowser LayoutView { get; set; }

        private Object Context { get; set; }
        
        private YodaViewLayoutMode LayoutMode { get; set; }

        private YodaViewBaseBrowserDataControl<Entity> DataControl { get; set; }

        private YodaViewGifLoading Gif { get; set; }

        private Boolean InCache { get; set; }

        #endregion

        #region Behavior

        /// <summary>
        /// Backing value for HotTrackRow. It starts at 0, and Int32.MinValue means the pointer is
        /// over no row.
        /// </summary>
        private int _HotTrackRow { get; set; }

        /// <summary>
        /// Acts only when the value changes. Both the old and new rows are refreshed so the old one
        /// loses its highlight. A negative handle restores the default cursor.
        /// </summary>
        private int HotTrackRow {
            get {return _HotTrackRow;}
            set{
                if (_HotTrackRow != value)
                {
                    var oldHotTrackRow = _HotTrackRow;
                    _HotTrackRow = value;
                    LayoutView.ControlWrapper.RefreshRow(oldHotTrackRow);
                    LayoutView.ControlWrapper.RefreshRow(_HotTrackRow);
                    if (_HotTrackRow>=0)
                    {
                        LayoutView.ControlWrapper.GetControl().Cursor = Cursors.Hand;
                    }
                    else
                    {
                        LayoutView.ControlWrapper.GetControl().Cursor = Cursors.Default;
                    }
                }
            }
        }

        #endregion

        #region Events


        /// <summary>
        /// Paints the hovered row Gainsboro, except when it is the focused row, which keeps the
        /// focus appearance.
        /// </summary>
        public void EventRowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (e.RowHandle == HotTrackRow && e.RowHandle != LayoutView.ControlWrapper.FocusedRowHandle())
            {
                e.Appearance.BackColor = Color.Gainsboro;       
            }
        }

        public void EventFocusChanged(Object sender, FocusedRowChangedEventArgs e)
        {

        }


        /// <summary>
        /// Inside a row cell the hot row becomes the handle under the pointer; anywhere else it is
        /// cleared to Int32.MinValue.
        /// </summary>
        private void EventMouseMove(object sender, MouseEventArgs e)
        {
            if (LayoutView.ControlWrapper.InfoRowCell(new Point(e.X, e.Y)))
            {
                HotTrackRow = LayoutView.ControlWrapper.InfoRowHandle(new Point(e.X, e.Y));                
            }
            else
            {
                HotTrackRow = Int32.MinValue;
            }
        }

        /// <summary>
        /// For an auto-height GridView, outside a modal main form, row heights vary. In that case
        /// the last visible row is found by hit-testing instead of assuming a fixed row height.
        /// </summary>
        private void EventTopRowChanged(Object sender, EventArgs e)
        {
            GridView View = sender as GridView;

            if (View != null && View.OptionsView.RowAutoHeight && (LayoutView.MainForm == null || !LayoutView.MainForm.Modal))
            {
                int TopRowIndex = LayoutView.ControlWrapper.TopRowIndex();
                int FocusedHandleRow = LayoutView.ControlWrapper.FocusedRowHandle();

                if (TopRowIndex > FocusedHandleRow)
                {
                    LayoutView.ControlWrapper.SetFocusedRowHandle(TopRowIndex);
                }
                else
                {
                    int RowHandle = Int32.MinValue;
                    Rectangle rect = View.ViewRect;

                    // Scans upward from just above the view's bottom edge in 6-pixel steps at x =
                    // Left + 4. With Top 0 and Bottom 300 it tests y = 298, 292 and so on,
                    // stopping at the first data row.
                    for (int y = rect.Bottom - 2; y >= rect.Top; y -= 6)
                    {
                        GridHitInfo Info = View.CalcHitInfo(new Point(rect.Left + 4, y));
                        int IRowHandle = Info.RowHandle;            // Row Handle

                        if ((Info.InRow || Info.InRowCell) && IRowHandle >= 0)
                        {
                            RowHandle = IRowHandle;
                            break;
                        }
                    }

                    // If the focused row is below the last fully found visible row, focus jumps
                    // back to the top row.
                    if (RowHandle != Int32.MinValue && FocusedHandleRow > RowHandle)
                    {
                        LayoutView.ControlWrapper.SetFocusedRowHandle(TopRowIndex);
                    }
                }
            }
            else if (LayoutView.ControlWrapper.TopRowIndex() > LayoutView.ControlWrapper.FocusedRowHandle())
            {
                LayoutView.ControlWrapper.SetFocusedRowHandle(LayoutView.ControlWrapper.TopRowIndex());
            }
            else if (LayoutView.ControlWrapper.TopRowIndex() + LayoutView.ControlWrapper.GetControl().Height / 30 - 1 < LayoutView.ControlWrapper.FocusedRowHandle())
            {
                LayoutView.ControlWrapper.SetFocusedRowHandle(LayoutView.ControlWrapper.TopRowIndex() + LayoutView.ControlWrapper.GetControl().Height / 30 - 1);
            }
            else if (LayoutView.ControlWrapper.TopRowIndex() == 0)
            {
                LayoutView.ControlWrapper.SetFocusedRowHandle(LayoutView.ControlWrapper.TopRowIndex() + LayoutView.ControlWrapper.GetControl().Height / 30 - 2);
            }
        }


        #endregion

        #region Constructor

        public YodaViewBaseBrowserGridControl(Object a_context, YodaViewBaseBrowserDataControl<Entity> a_dataControl, YodaLayoutViewBaseBrowser a_layoutView, YodaViewLayoutMode a_layoutMode, List<Entity> a_cacheList)
        {
            Context = a_context;

            DataControl = a_dataControl;
            
            LayoutView = a_layoutView;

            InCache = a_cacheList != null;

            LayoutMode = a_layoutMode;

            Gif = new YodaViewGifLoading(LayoutView.ControlWrapper.GetControl(), false);

            Configure();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Columns come from a new Entity and its custom-field module. The layout mode is applied
        /// last so visibility covers every created column. The indicator is hidden in finally.
        /// </summary>
        private void Configure()
        {
            try
            {
                Gif.ShowOn(false);
                YodaUtilGridView.ConfigureColumns(new Entity(), LayoutView.ControlWrapper);
                YodaUtilGridView.ConfigureCustomFieldColumns(YodaExtensionEntity.LoadIdModuleCustomField(new Entity()), LayoutView.ControlWrapper);
                LayoutView.ControlWrapper.ConfigureViewMode(new Entity());
                ChangeLayout(LayoutMode);
            }
            finally
            {
                Gif.ShowOff(false);
            }
        }

        #endregion

        #region Exposed Interface

        public void RegisterEvents()
        {
            LayoutView.ControlWrapper.SetTopRowChangedEventHandler(new EventHandler(EventTopRowChanged));
            LayoutView.ControlWrapper.SetMouseEventHandler(new MouseEventHandler(EventMouseMove));
            LayoutView.ControlWrapper.SetRowCellStyleEventHandler(new RowCellStyleEventHandler(EventRowCellStyle));
        }

        public void Init()
        {
        }

        /// <summary>
        /// Stores the mode and immediately reapplies column visibility.
        /// </summary>
        public void ChangeLayout(YodaViewLayoutMode a_mode)
        {
            LayoutMode = a_mode;
            ConfigureLayout();
        }

        /// <summary>
        /// In Web mode only the FieldHTML column is visible and HideColumnHeader gets false.
        /// Desktop mode is the reverse, with true. Any other mode leaves the columns untouched.
        /// </summary>
        private void ConfigureLayout()
        {
            for (int i = 0; i < LayoutView.ControlWrapper.GetColumnCount(); i++)
            {
                switch (LayoutMode)
                {
                    case YodaViewLayoutMode.Web:
                        LayoutView.ControlWrapper.SetColumnVisible(i, LayoutView.ControlWrapper.GetColumnFieldName(i) == YodaUtilView.FieldHTML());
                        LayoutView.ControlWrapper.HideColumnHeader(false);
                        break;
                    case YodaViewLayoutMode.Desktop:
                        LayoutView.ControlWrapper.SetColumnVisible(i, LayoutView.ControlWrapper.GetColumnFieldName(i) != YodaUtilView.FieldHTML());
                        LayoutView.ControlWrapper.HideColumnHeader(true);
                        break;
                }
            }
        }

        public YodaLayoutViewBaseBrowser GetLayout()
        {
            return LayoutView;
        }

        #endregion
    }
}
