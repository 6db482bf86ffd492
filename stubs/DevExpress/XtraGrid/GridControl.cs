// Stand-in for DevExpress (not served): a data grid: holds a data source and the views over it;
// its MainView is drawn by the WinForms DataGridView inside. With no view set, a GridView with a
// column for each field of the data is made when data arrives.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;
        private BaseView mainView;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, AutoGenerateColumns = false, AllowUserToAddRows = false,
                AllowUserToDeleteRows = false, AllowUserToResizeRows = false, AllowUserToOrderColumns = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, BorderStyle = BorderStyle.None,
                BackgroundColor = SystemColors.Window, EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
            };
            Controls.Add(Grid);
            Size = new Size(400, 200);
        }

        /// <summary>The WinForms grid that draws the main view.</summary>
        internal DataGridView Grid { get; }

        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public bool UseEmbeddedNavigator { get; set; }

        public BaseView MainView
        {
            get => mainView;
            set
            {
                if (mainView == value) return;
                var old = mainView;
                mainView = value;
                (old as GridView)?.Hidden(Grid);
                if (value == null) return;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                if (value.GridControl != this) value.GridControl = this;
                (value as ColumnView)?.SetDataSource(dataSource);
                (value as GridView)?.Shown();
            }
        }


        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                if (mainView == null && value != null)
                {
                    var view = new GridView();
                    MainView = view;
                    foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(value)) view.Columns.AddVisible(p.Name);
                }
                (mainView as ColumnView)?.SetDataSource(value);
            }
        }

        public void RefreshDataSource() => mainView?.RefreshData();
        public void BeginUpdate() => (mainView as ColumnView)?.BeginUpdate();
        public void EndUpdate() => (mainView as ColumnView)?.EndUpdate();
        public void BeginInit() { }
        public void EndInit() { }
    }
}
