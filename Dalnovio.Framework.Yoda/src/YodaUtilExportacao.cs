/*
 * Asks the user for an export file path in a small modal form and reports whether the export was
 * confirmed.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Common.Resource;

namespace Dalnovio.Framework.Yoda
{
    public static class YodaUtilExportacao
    {
        public static bool ConfirmaExportacao(string a_caption, out string a_PathExportacao)
        {

            var layout = new TableLayoutControlDesigner(1, true);

            // Set by the Confirm handler through the closure; it stays false if the form is closed
            // any other way, such as with the close box.
            var exportar = false;

            var View = new YodaLayoutView();

            // Button edit that picks a save file with the xlsx extension; its value is read after
            // the dialog closes.
            var be = LayoutControlComponentDesigner.ButtonEdit().CreateSaveDialogFile2("xlsx", a_caption);

            var btc = LayoutControlComponentDesigner
                        .Button()
                        .CreateSimpleButton("Confirmar", (Sender, e) =>
                        {
                            exportar = true;
                            View.MainForm.Close();
                        });


            layout.GetRow()
                  .NewItem(be, 1, 10, 1)
                  .SetItemText(string.Empty)
                  .BackToRow()
                  .NewItem(btc, 11, 2, 1)
                  .SetItemText(string.Empty)
                  .BackToRow()
                  .BackToLayoutControl()
                  .Build();

            View.MainForm.Controls.Add(layout.Layout);

            View.MainForm.Text = "Exportação";
            View.MainForm.Width = 600;
            View.MainForm.Height = 100;
            View.MainForm.ShowInTaskbar = false;
            // Load fires inside ShowDialog, after ShowModal has hidden the control box because no
            // close button was requested, so this puts the close box back.
            View.MainForm.Load += (a, b) =>
            {
                View.MainForm.MaximizeBox = false;
                View.MainForm.MinimizeBox = false;
                View.MainForm.ControlBox = true;
            };

            View.ShowModal();

            // The path is filled whenever a value was picked, even if the user did not confirm;
            // with no value it is an empty string.
            a_PathExportacao = "";

            if (be.EditValue != null)
            {
                a_PathExportacao = be.EditValue.ToString();
            }

            return exportar;
        }
    }
}
