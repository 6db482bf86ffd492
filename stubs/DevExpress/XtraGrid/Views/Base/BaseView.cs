// Stand-in for DevExpress (not served): a way of showing a GridControl's data. The view shown is
// the grid control's MainView; input on the grid is raised on the view (the view is the sender).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component
    {
        private GridControl gridControl;

        public string Name { get; set; } = "";
        public string PaintStyleName { get; set; }
        public BorderStyles BorderStyle { get; set; }

        /// <summary>The grid control the view belongs to.</summary>
        public GridControl GridControl
        {
            get => gridControl;
            set { if (gridControl == value) return; var old = gridControl; gridControl = value; OnGridControlChanged(old); }
        }

        protected virtual void OnGridControlChanged(GridControl old) { }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;

        internal void RaiseClick(EventArgs e) => Click?.Invoke(this, e);
        internal void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        internal void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        internal void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        internal void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        internal void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);

        /// <summary>Reads the data source again and shows it.</summary>
        public abstract void RefreshData();
    }
}
