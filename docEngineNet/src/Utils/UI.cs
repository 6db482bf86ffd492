/*
 * Shows modal message boxes titled with the product name, each with one OK button: the Hand icon
 * for errors and the Asterisk icon for success.
 */
using System.Windows.Forms;

namespace docEngineNet.Utils
{
    public class UI
    {
        private static void ShowCustomMessage(string msg, MessageBoxButtons button, MessageBoxIcon icon)
        {
            MessageBox.Show(msg, Application.ProductName, button, icon);
        }

        public static void ShowErrorMessage(string msg)
        {
            ShowCustomMessage(msg, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public static void ShowSuccessMessage(string msg)
        {
            ShowCustomMessage(msg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
