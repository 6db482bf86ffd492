/*
 * Enables or greys out the Close command of a form's system menu through two user32 calls, passing
 * the caller's flag straight through.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Dalnovio.Framework.Yoda
{
    public class YodaUtilForm
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll")]
        private static extern int EnableMenuItem(IntPtr hMenu, int wIDEnableItem, int wEnable);
        private const int SC_CLOSE = 0xF060;
        private const int MF_GRAYED = 0x00000001;
        /// <summary>
        /// The enable value goes unchanged to EnableMenuItem: zero (MF_ENABLED) enables Close,
        /// MF_GRAYED greys it; reading form.Handle creates the window handle if it does not exist
        /// yet.
        /// </summary>
        public static void EnableDisable(Form form, int enable)
        {
            IntPtr hWndForm = form.Handle;
            IntPtr hMenu = GetSystemMenu(hWndForm, false);

            EnableMenuItem(hMenu, SC_CLOSE, enable);
        }
    }
}
