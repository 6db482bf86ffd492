using System;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Framework.Yoda
{
    public static partial class YodaLayoutViewDesigner
    {
        /// <summary>
        /// A browser that edits its records beside the list (NeedViewEdit): one window with the
        /// browser on the left and its edit view on the right. The browser reports to and listens
        /// on the edit view's Watcher, so picking a row loads it in the edit view and a save or
        /// delete there updates the list. Without an edit view it is a plain browser window.
        /// </summary>
        public static YodaLayoutView ConfigureLayoutViewBrowserEdit(IYodaViewBrowser a_view, YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web)
        {
            IYodaViewEdit _edit = a_view.GetViewEdit(null);
            if (_edit == null)
                return ConfigureLayoutViewBrowser(a_view, a_layoutMode);

            System.Windows.Forms.Application.DoEvents();

            // The browser's data control is made in Prepare on the observer set here.
            a_view.SetObserver(_edit.Watcher);

            IYodaLayoutView _browserView = a_view.GetLayoutView();
            TableLayoutControlDesigner _browserLayout = YodaLayoutViewDesigner.Draw(_browserView);
            _browserView.SetLayout(_browserLayout);
            a_view.SetLayoutMode(a_layoutMode);

            IYodaLayoutView _editView = _edit.GetLayoutView();
            TableLayoutControlDesigner _editLayout = YodaLayoutViewDesigner.Draw(_editView);
            _editView.SetLayout(_editLayout);

            var _layout = new TableLayoutControlDesigner(1, false);
            _layout.GetRow()
                .NewItem(_browserLayout.Layout, 1, 5, 1, false).SetItemText(string.Empty, false, false).BackToRow()
                .NewItem(_editLayout.Layout, 6, 7, 1, false).SetItemText(string.Empty, false, false).BackToRow()
                .BackToLayoutControl().Build();

            YodaLayoutView LayoutView = new YodaLayoutView();
            LayoutView.MainForm.Controls.Add(_layout.Layout);
            LayoutView.MainForm.Text = a_view.GetCaption();
            LayoutView.MainForm.Width = MiscelaniaExtensionForm.Width_Large;
            LayoutView.MainForm.Height = MiscelaniaExtensionForm.Height_Large;
            LayoutView.MainForm.ShowInTaskbar = false;

            _browserView.SetMainForm(LayoutView.MainForm);
            _editView.SetMainForm(LayoutView.MainForm);

            // The edit view is ready before the browser starts, so the first current record the
            // browser announces is loaded into it.
            LayoutView.MainForm.Shown += (object sender, EventArgs e) =>
            {
                System.Windows.Forms.Application.DoEvents();
                a_view.Prepare();
                a_view.RegisterEvents();
                a_view.RegisterWorkers();
                _edit.Prepare();
                _edit.Init();
                System.Windows.Forms.Application.DoEvents();
                a_view.Init();
                LayoutView.MainForm.ControlBox = true;
            };

            LayoutView.MainForm.FormClosing += (object sender, FormClosingEventArgs e) =>
            {
                a_view.Free();
                _edit.Free();
            };

            return LayoutView;
        }
    }
}
