/*
 * Wraps a single Form and offers two ways to display it. Show makes it an MDI child, an embedded
 * child control or a standalone window, depending on the parent it is given. ShowModal makes it a
 * fixed-border dialog that blocks until it is closed.
 */
using Dalnovio.Framework.TableLayoutControl;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    public class YodaLayoutView
    {
        
        public Form MainForm { get; private set; }


        public YodaLayoutView()
        {


            MainForm = new Form();

        }


        public void Show(Control a_parent, bool a_detail = false)
        {
            if (a_detail)
            {
            }
            else
            {
                MainForm.ShowInTaskbar = false;

                MainForm.FormBorderStyle = FormBorderStyle.FixedSingle;
                MainForm.StartPosition = FormStartPosition.CenterParent;
                MainForm.WindowState = FormWindowState.Maximized;
                // A Form parent makes this an MDI child, and WinForms throws unless that parent
                // has IsMdiContainer set. Any other control hosts it as an embedded child. A null
                // parent opens it as an ordinary window.
                if (a_parent is Form)
                    MainForm.MdiParent = (Form)a_parent;
                else if (a_parent != null)
                {
                    // TopLevel must be false before Parent is set, because WinForms refuses to add
                    // a top-level form to another control.
                    MainForm.TopLevel = false;
                    MainForm.Parent = a_parent;
                }
                MainForm.Show();
            }
        }

        public void ShowModalLarge(bool a_show_closebutton = false)
            => ShowModal(a_show_closebutton, MiscelaniaExtensionForm.Width_Large, MiscelaniaExtensionForm.Height_Large);

        /// <summary>
        /// A width or height of zero or less keeps the form's current size, so ShowModal() with no
        /// arguments leaves it as it is. The close box is hidden unless a_show_closebutton is true,
        /// and ShowDialog blocks until the form closes.
        /// </summary>
        public void ShowModal(bool a_show_closebutton = false, int a_width = 0, int a_height = 0)
        {
            MainForm.IsMdiContainer = true;
            MainForm.MinimizeBox = false;
            MainForm.MaximizeBox = false;
            if (a_width > 0) MainForm.Width = a_width;
            if (a_height > 0) MainForm.Height = a_height;
            if (!a_show_closebutton)
            {
                MainForm.ControlBox = false;
            }

            MainForm.FormBorderStyle = FormBorderStyle.FixedSingle;
            MainForm.StartPosition = FormStartPosition.CenterParent;

            MainForm.ShowDialog();
        }
    }
}
