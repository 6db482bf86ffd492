/*
 * Extension methods that build a DevExpress ribbon from the top down: NewPage adds a page,
 * NewGroup adds a group to that page, and the group methods add buttons or a lookup combo box made
 * from route objects, each keeping its route in the item's Tag. When a button is clicked, the
 * route is recorded as recent unless it is the login or logout route. Then an open form whose
 * cleaned title equals the route caption is focused, and only if none matches is the route's
 * Execute delegate run with the parent form.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Utils;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dalnovio.Framework.CoreApplication
{
    public static class CoreApplicationRibbonExtension
    {

        #region RibbonControl
        /// <summary>
        /// The page takes its caption and image from the page object and is added after any
        /// existing pages. Callers pass the returned page to NewGroup.
        /// </summary>
        public static RibbonPage NewPage(this RibbonControl a_ribbon, ICoreApplicationPage a_page)
        {
            var page = new RibbonPage();

            page.Text = "  " + a_page.GetCaption();

            page.Image = a_page.GetImage();

            a_ribbon.Pages.Add(page);

            return page;
        }
        #endregion

        #region RibbonPage
        public static RibbonPageGroup NewGroup(this RibbonPage a_page, string a_caption)
        {
            var group = new RibbonPageGroup();

            group.Text = a_caption;

            group.ShowCaptionButton = false;

            group.AllowTextClipping = false;

            a_page.Groups.Add(group);

            return group;
        }
        #endregion

        #region RibbonPageGroup
        public static BarButtonItem NewSmallButton(this RibbonPageGroup a_group, ICoreApplicationRoute a_route, Form a_parent)
        {
            var smallButton = new BarButtonItem();

            smallButton.Caption = a_route.Caption;

            smallButton.PaintStyle = BarItemPaintStyle.Caption;

            smallButton.Tag = a_route;

            smallButton.RibbonStyle = RibbonItemStyles.Default;

            // Order matters here: the route goes on the recent list before the open-form check, so
            // clicking a route whose form is already shown still records it as recent. The login
            // and logout ids are parsed from their strings on every click.
            smallButton.ItemClick += (sender, arg) => {

                if (a_route.Id != Guid.Parse(CoreApplicationRouteSessionID.Login())
                && a_route.Id != Guid.Parse(CoreApplicationRouteSessionID.Logout()))
                {
                    SimpleSingleton<FavoriteRecentSingleton>.GetInstance()
                        .PushRecent(a_route);
                }

                // Returning here skips Execute, so the route's action runs only when no open form
                // matches its caption.
                if (FocusFormIfExists(a_route.Caption))
                    return;

                a_route.Execute(a_parent);
            };

            a_group.ItemLinks.Add(smallButton);

            return smallButton;
        }

        public static BarEditItem NewComboBox(this RibbonPageGroup a_group, ICoreApplicationRouteComboBox a_route, Form a_parent)
        {
            BarEditItem comboBox = null;

            // A session route reuses the lookup item held by the session singleton, so its
            // caption, width and data source come from that shared item. Only its Tag is replaced
            // before it is linked into this group.
            if (a_route.IsSession)
            {
                comboBox = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().LookupEdit;

                comboBox.Tag = a_route;
            }
            else
            {
                comboBox = new BarEditItem();

                var edit = new RepositoryItemLookUpEdit();

                comboBox.Edit = edit;

                comboBox.Tag = a_route;

                comboBox.Caption = a_route.Caption;

                comboBox.EditWidth = 200;

                // The null text shows while nothing is selected. The data source is the route's
                // own ListToBind object.
                comboBox.Edit.NullText = "Selecione...";

                edit.DataSource = a_route.ListToBind;
            }

            a_group.ItemLinks.Add(comboBox);

            return comboBox;
        }

        public static BarButtonItem NewLargeButton(this RibbonPageGroup a_group, ICoreApplicationRoute a_route, Form a_parent)
        {
            var largeButton = new BarButtonItem();

            largeButton.Caption = a_route.Caption;

            largeButton.PaintStyle = BarItemPaintStyle.CaptionGlyph;

            largeButton.Glyph = a_route.Image;

            largeButton.RibbonStyle = RibbonItemStyles.Large;

            largeButton.Tag = a_route;

            largeButton.ItemClick += (sender, arg) => {

                if (a_route.Id != Guid.Parse(CoreApplicationRouteSessionID.Login())
                    && a_route.Id != Guid.Parse(CoreApplicationRouteSessionID.Logout()))
                {
                    SimpleSingleton<FavoriteRecentSingleton>.GetInstance()
                        .PushRecent(a_route);
                }

                if (FocusFormIfExists(a_route.Caption))
                    return;

                a_route.Execute(a_parent);
            };

            a_group.ItemLinks.Add(largeButton);

            return largeButton;
        }

        private static bool FocusFormIfExists(string a_caption)
        {
            foreach (Form form in Application.OpenForms)
            {

                // Parentheses and digits are removed from the form title, which is then trimmed
                // and compared exactly. For example, "Clientes (2)" becomes "Clientes 2", then
                // "Clientes", and matches the caption "Clientes". Only the first matching form is
                // focused.
                if(Regex.Replace(form.Text.Replace("(","").Replace(")",""), @"\d", "").Trim() == a_caption)
                {
                    form.Focus();
                    return true;
                }
            }

            return false;
        }
        #endregion
    }

}
