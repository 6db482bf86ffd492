using System;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Framework.TableLayoutControl;

namespace Dalnovio.Framework.Yoda
{
    public static partial class YodaLayoutViewDesigner
    {
        /// <summary>
        /// Exibe a view de consulta de acordo com o layout de visualização selecionado
        /// </summary>
        /// <typeparam name="Browser">Uma classe que implementa a interface IYodaViewBrowser</typeparam>
        /// <param name="a_parent">Container de visualização da view</param>
        /// <param name="a_layoutMode">O modo de layout da view</param>
        public static void ShowBrowser<Browser>(Control a_parent, YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web)
            where Browser : IYodaViewBrowser, new()
        {
            YodaLayoutViewDesigner.GetLayoutView<Browser>(a_layoutMode).Show(a_parent, false);
        }

        /// <summary>
        /// Exibe a view de consulta de acordo com o layout de visualização selecionado em um modal
        /// </summary>
        /// <typeparam name="Browser">Uma classe que implementa a interface IYodaViewBrowser</typeparam>
        /// <param name="a_layoutMode">O modo de layout da view</param>
        public static void ShowBrowserModal<Browser>(YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web)
            where Browser : IYodaViewBrowser, new()
        {
            YodaLayoutViewDesigner.GetLayoutView<Browser>(a_layoutMode).ShowModal(false, 0, 0);
        }

        /// <summary>
        /// Exibe a view de consulta em modo de seleção de acordo com o layout de visualização selecionado em um modal
        /// </summary>
        /// <typeparam name="Browser">Uma classe que implementa a interface IYodaViewBrowser</typeparam>
        /// <param name="a_validate">Método que indica se a entidade selecionada é válida</param>
        /// <param name="a_layoutMode">O modo de layout da view</param>
        public static void ShowBrowserModalSelect<Browser>(object a_entity, ValidEntitySelected a_validate = null,  YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web, IYodaViewBrowser browser = null)
            where Browser : IYodaViewBrowser, new()
        {
            // A browser passed in is used instead of a new one. It must be of type Browser, or the
            // cast throws InvalidCastException.
            Browser _viewBrowser = browser == null? new Browser() : (Browser)browser;
            YodaLayoutView _desktopView = null;
         
            if (!_viewBrowser.NeedViewEdit())
            {
                _desktopView = YodaLayoutViewDesigner.ConfigureLayoutViewBrowser(_viewBrowser, a_layoutMode);
            }
            else
            {
                // Only Web has an edit layout. For Desktop or any other mode _desktopView stays
                // null, so ShowModal below throws NullReferenceException after select mode has
                // already been set.
                switch (a_layoutMode)
                {
                    case YodaViewLayoutMode.Web:
                        _desktopView = YodaLayoutViewDesigner.ConfigureLayoutViewBrowserEdit(_viewBrowser, a_layoutMode);
                        break;
                    case YodaViewLayoutMode.Desktop:
                        break;
                    default:
                        break;
                }
            }

            // Select mode is set before the window opens, so the browser sees it during Prepare
            // and Init in the Shown handler.
            _viewBrowser.SetSelectMode(a_entity, a_validate);
            _desktopView.ShowModal(false, 0, 0);
        }

        /// <summary>
        /// Exibe a view selecionada, usando o modo de layout selecionado em um modal
        /// </summary>
        /// <param name="a_view">A view que será exibida</param>
        /// <param name="a_layoutMode">O modo de layout da view</param>
        public static void ShowBrowserModal(IYodaViewBrowser a_view, YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web)
        {
            YodaLayoutViewDesigner.ConfigureLayoutViewBrowser(a_view, a_layoutMode).ShowModal(false,0,0);
        }

        /// <summary>
        /// Exibe a view de consulta de acordo com o layout de visualização selecionado
        /// </summary>
        /// <param name="a_parent">Container de visualização da view</param>
        /// <param name="a_view">A view que será exibida</param>
        /// <param name="a_layoutMode">O modo de layout da view</param>
        public static void ShowBrowser(Control a_parent, IYodaViewBrowser a_view, YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web)
        {
            YodaLayoutViewDesigner.ConfigureLayoutViewBrowser(a_view, a_layoutMode).Show(a_parent, false);
        }

        /// <summary>
        /// Exibe a view de consulta de acordo com o layout de visualização selecionado
        /// </summary>
        /// <param name="a_parent">Container de visualização da view</param>
        /// <param name="a_view">A view que será exibida</param>
        public static void ShowBrowser(Control a_parent, IYodaViewBrowser a_view)
        {
            YodaLayoutViewDesigner.ConfigureLayoutViewBrowser(a_view, YodaViewLayoutMode.Web).Show(a_parent, false);
        }

        /// <summary>
        /// Exibe a view de consulta de acordo com o layout de visualização selecionado
        /// </summary>
        /// <typeparam name="Browser">Uma classe que implementa a interface IYodaViewBrowser</typeparam>
        /// <param name="a_layoutMode">O modo de layout da view</param>
        /// <returns>Uma instância da view</returns>
        private static YodaLayoutView GetLayoutView<Browser>(YodaViewLayoutMode a_layoutMode)
            where Browser : IYodaViewBrowser, new()
        {
            Browser _viewBrowser = new Browser();
            YodaLayoutView _desktopView;
            if (!_viewBrowser.NeedViewEdit())
            {
                _desktopView = YodaLayoutViewDesigner.ConfigureLayoutViewBrowser(_viewBrowser, a_layoutMode);
            }
            else
            {
                switch (a_layoutMode)
                {
                    case YodaViewLayoutMode.Web:
                        _desktopView = YodaLayoutViewDesigner.ConfigureLayoutViewBrowserEdit(_viewBrowser, a_layoutMode);
                        break;
                    case YodaViewLayoutMode.Desktop:
                    default:
                        throw new NotImplementedException();
                }
            }
            return _desktopView;
        }

        private static bool ContextExists(object a_context)
        {
            return YodaWorkerManager.GetInstance().Contexts.Any(x => x.Key == a_context);
        }

        /// <summary>
        /// Builds an 800x600 window around the header and body layout. The view's startup steps are
        /// deferred to Shown so they run once the form and its controls exist.
        /// </summary>
        public static YodaLayoutView ConfigureLayoutViewBrowser(IYodaViewBrowser a_view, YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web)
        {
            System.Windows.Forms.Application.DoEvents();

            IYodaLayoutView _layoutView = a_view.GetLayoutView();
            TableLayoutControlDesigner _layout = YodaLayoutViewDesigner.Draw(_layoutView);

            a_view.GetLayoutView().SetLayout(_layout);
            a_view.SetLayoutMode(a_layoutMode);

            YodaLayoutView LayoutView = new YodaLayoutView();

            LayoutView.MainForm.Controls.Add(_layout.Layout);
            LayoutView.MainForm.Text = a_view.GetCaption();
            LayoutView.MainForm.Width = 800;
            LayoutView.MainForm.Height = 600;
            LayoutView.MainForm.ShowInTaskbar = false;

            _layoutView.SetMainForm(LayoutView.MainForm);

            // Order matters: Prepare, then event registration, then workers, then Init. The
            // control box is enabled only at the end, so the user can't close the window until
            // Init returns.
            LayoutView.MainForm.Shown += (object sender, EventArgs e) =>
            {
                System.Windows.Forms.Application.DoEvents();
                a_view.Prepare();
                a_view.RegisterEvents();
                a_view.RegisterWorkers();
                System.Windows.Forms.Application.DoEvents();
                a_view.Init();
                LayoutView.MainForm.ControlBox = true;
            };

            // Free runs on every close request, even one that a later handler cancels.
            LayoutView.MainForm.FormClosing += (object sender, FormClosingEventArgs e) =>
            {
                a_view.Free();
            };

            return LayoutView;
        }
        /// <summary>
        /// Returns null when no view is given. Width is fixed at 800 and height comes from the
        /// view. The window has no icon or control box, so it has to be closed from inside the
        /// view.
        /// </summary>
        public static YodaLayoutView ConfigureLayoutViewEdit(this IYodaViewEdit a_view, YodaViewLayoutMode a_layoutMode, YodaEntity a_entity)
        {
            System.Windows.Forms.Application.DoEvents();

            if (a_view == null)
                return null;

            IYodaLayoutView _layoutView = a_view.GetLayoutView();
            var _layout = YodaLayoutViewDesigner.Draw(_layoutView);

            _layoutView.SetLayout(_layout);

            YodaLayoutView LayoutView = new YodaLayoutView();

            LayoutView.MainForm.Controls.Add(_layout.Layout);
            LayoutView.MainForm.Text = a_view.GetCaption();
            LayoutView.MainForm.Width = 800;
            LayoutView.MainForm.Height = a_view.GetHeight();
            LayoutView.MainForm.ShowInTaskbar = false;
            LayoutView.MainForm.ShowIcon = false;
            LayoutView.MainForm.ControlBox = false;

            _layoutView.SetMainForm(LayoutView.MainForm);
            System.Windows.Forms.Application.DoEvents();

            // The current entity is set before Prepare and Init, and NotifyCurrent runs last, so
            // listeners see the entity only after the view is ready.
            LayoutView.MainForm.Shown += (object sender, EventArgs e) =>
            {
                a_view.SetCurrent<YodaEntity>(a_entity);
                System.Windows.Forms.Application.DoEvents();
                a_view.Prepare();
                System.Windows.Forms.Application.DoEvents();
                a_view.SetModal(true);            
                a_view.Init();
                a_view.NotifyCurrent();
            };

            LayoutView.MainForm.FormClosing += (object sender, FormClosingEventArgs e) =>
            {
                a_view.Free();
            };

            return LayoutView;
        }


        /// <summary>
        /// Visualização dos dados relacionados a uma única entidade detalhada
        /// </summary>
        /// <param name="a_view">A view associada a entidade que será detalhada</param>
        /// <param name="a_layoutMode">Indica se a view será exibida em mobile ou desktop</param>
        public static TableLayoutControlDesigner ConfigureLayoutViewBrowserDetail(IYodaViewBrowser a_view, YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web)
        {
            System.Windows.Forms.Application.DoEvents();

            IYodaLayoutView _layoutView = a_view.GetLayoutView();
            var _layout = YodaLayoutViewDesigner.Draw(_layoutView);

            a_view.GetLayoutView().SetLayout(_layout);
            a_view.SetLayoutMode(a_layoutMode);

            System.Windows.Forms.Application.DoEvents();

            return _layout;
        }

        /// <summary>
        /// Visualização dos dados relacionados a uma única entidade detalhada
        /// </summary>
        /// <param name="a_view">A view associada a entidade que será detalhada</param>
        /// <param name="a_layoutMode">Indica se a view será exibida em mobile ou desktop</param>
        public static TableLayoutControlDesigner ConfigureLayoutViewBrowserDetail(IYodaLayoutView a_view, YodaViewLayoutMode a_layoutMode = YodaViewLayoutMode.Web)
        {
            System.Windows.Forms.Application.DoEvents();

            IYodaLayoutView _layoutView = a_view;
            var _layout = YodaLayoutViewDesigner.Draw(_layoutView);

            a_view.SetLayout(_layout);

            System.Windows.Forms.Application.DoEvents();

            return _layout;
        }

        /// <summary>
        /// Prepara as preparações para desenhar a view
        /// </summary>
        private static TableLayoutControlDesigner Draw(IYodaLayoutView a_view, bool a_prepared = false)
        {
            if (!a_prepared)
            {
                a_view.CreateComponents();
                a_view.DrawHeader();
                a_view.DrawBody();
            }
            var _header = a_view.GetHeader();
            var _body = a_view.GetBody();
            // Two rows: a 35-pixel header row and a body row below it. Each item spans one column
            // and shows no caption text.
            var _layout = new TableLayoutControlDesigner(2, true);

            _layout.GetRow()
               .NewItem(_header, 1, false)
               .SetItemText(string.Empty, false, false)
               .SetRowHeight(35)
               .BackToRow()
               .BackToLayoutControl()
               .GetRow()
               .NewItem(_body, 1, false)
               .SetItemText(string.Empty, false, false)
               .BackToRow()
               .BackToLayoutControl()
               .Build();

            return _layout;
        }
    }
}
