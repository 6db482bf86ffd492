/*
 * Creates DevExpress buttons with a common look. Each uses the edit font from
 * TableLayoutControlStyle, takes no focus and has a fixed width of 37 that the layout control does
 * not auto-size. Image-only overloads place the image above the text. The image-and-text overloads
 * place it to the left of the text. The text overloads start from the image-less overload and then
 * set the text and click handler. The nested SimpleButtonShortCut adds a keyboard shortcut by
 * registering a bar item with a BarManager. Its Manager and Shortcut must be set before its window
 * handle is created.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    public class LayoutControlUtilButton
    {

        /// <summary>
        /// Drop-down button showing the UserAction image with its arrow visible, for actions chosen
        /// from a menu.
        /// </summary>
        public DropDownButton CreateDropDownButton()
        {
            DropDownButton _button = new DropDownButton();
            _button.Font = TableLayoutControlStyle.ComponentViewEdit();
            _button.Image = SimpleSingleton<ResourceImage>.GetInstance().ViewForm().UserAction();
            _button.DropDownArrowStyle = DropDownArrowStyle.Show;
            _button.AllowFocus = false;
            _button.AutoWidthInLayoutControl = false;
            _button.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            _button.Width = 37;
            return _button;
        }

        public SimpleButton CreateSimpleButton(System.Drawing.Image a_image = null, bool a_enable = true)
        {
            SimpleButton _button = new SimpleButton();
            _button.Font = TableLayoutControlStyle.ComponentViewEdit();
            _button.Image = a_image;
            _button.AllowFocus = false;
            _button.AutoWidthInLayoutControl = false;
            _button.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            _button.Width = 37;
            _button.Enabled = a_enable;
            return _button;
        }

        /// <summary>
        /// Starts from the image-only overload, which gives no image and an enabled button. A null
        /// click leaves the button without a Click handler from this call.
        /// </summary>
        public SimpleButton CreateSimpleButton(string a_text, EventHandler click = null)
        {
            SimpleButton _button = this.CreateSimpleButton();
            _button.Font = TableLayoutControlStyle.ComponentViewEdit();
            _button.Click += click;
            _button.Text = a_text;
            return _button;
        }

        /// <summary>
        /// Unlike the image-only overload, this one sets neither ImageLocation nor Enabled, so the
        /// button keeps the control's defaults for both.
        /// </summary>
        public SimpleButton CreateSimpleButton(System.Drawing.Image a_image, string a_text)
        {
            SimpleButton _button = new SimpleButton();
            _button.Font = TableLayoutControlStyle.ComponentViewEdit();
            _button.Image = a_image;
            _button.AllowFocus = false;
            _button.AutoWidthInLayoutControl = false;
            _button.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            _button.Width = 37;
            _button.Text = a_text;
            return _button;
        }

        /// <summary>
        /// Same settings as the matching SimpleButton overloads, but produces a button that can
        /// carry a keyboard shortcut.
        /// </summary>
        public SimpleButtonShortCut CreateSimpleButtonShortCut(System.Drawing.Image a_image = null, bool a_enable = true)
        {
            SimpleButtonShortCut _button = new SimpleButtonShortCut();
            _button.Font = TableLayoutControlStyle.ComponentViewEdit();
            _button.Image = a_image;
            _button.AllowFocus = false;
            _button.AutoWidthInLayoutControl = false;
            _button.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            _button.Width = 37;
            _button.Enabled = a_enable;
            return _button;
        }

        public SimpleButtonShortCut CreateSimpleButtonShortCut(string a_text, EventHandler click = null)
        {
            SimpleButtonShortCut _button = CreateSimpleButtonShortCut();
            _button.Font = TableLayoutControlStyle.ComponentViewEdit();
            _button.Click += click;
            _button.Text = a_text;
            return _button;
        }

        public SimpleButtonShortCut CreateSimpleButtonShortCut(System.Drawing.Image a_image, string a_text)
        {
            SimpleButtonShortCut _button = new SimpleButtonShortCut();
            _button.Font = TableLayoutControlStyle.ComponentViewEdit();
            _button.Image = a_image;
            _button.AllowFocus = false;
            _button.AutoWidthInLayoutControl = false;
            _button.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            _button.Width = 37;
            _button.Text = a_text;
            return _button;
        }

        /// <summary>
        /// SimpleButton whose Shortcut key, pressed while Manager handles keys, clicks the button.
        /// </summary>
        public class SimpleButtonShortCut : SimpleButton
        {
            BarManager manager;
            Keys shortcut;

            public SimpleButtonShortCut()
            {

            }



            public BarManager Manager
            {
                get { return manager; }
                set { manager = value; }
            }

            public Keys Shortcut
            {
                get { return shortcut; }
                set { shortcut = value; }
            }

            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);
                // With no manager or no key, nothing is registered. Values set after the handle
                // exists are only used if the handle is created again.
                if (manager == null || shortcut == Keys.None) return;
                // The item's caption is "bbi_" plus the control name, so a button named sb_save
                // yields "bbi_sb_save". The -1 image index gives it no image. Items.Add returns
                // the new item's index, which the next line uses to attach the handler.
                int _value = manager.Items.Add(new BarButtonItem(manager, "bbi_" + this.Name, -1, new BarShortcut(Shortcut)));
                manager.Items[_value].ItemClick += OnBarButtonItemItemClick;
            }

            void OnBarButtonItemItemClick(object sender, ItemClickEventArgs e)
            {
                // Pressing the shortcut runs the button's Click handlers as if the user had
                // clicked it.
                PerformClick();
            }



        }



    }







}
