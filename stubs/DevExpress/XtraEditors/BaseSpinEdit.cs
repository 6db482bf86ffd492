// Stand-in for DevExpress (not served): the base of the spin editors: a text box with down/up
// buttons; the buttons and the Up/Down keys step the value.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class BaseSpinEdit : ButtonEdit
    {
        public BaseSpinEdit()
        {
            KeyDown += (s, e) =>
            {
                if (e.Handled || ReadOnly) return;
                if (e.KeyCode == Keys.Up) { Spin(true); e.Handled = true; }
                else if (e.KeyCode == Keys.Down) { Spin(false); e.Handled = true; }
            };
        }

        protected override void OnButtonPressed(EditorButton button)
        {
            if (ReadOnly) return;
            if (button.Kind == ButtonPredefines.SpinUp) Spin(true);
            else if (button.Kind == ButtonPredefines.SpinDown) Spin(false);
        }

        /// <summary>Steps the value one increment up or down.</summary>
        protected virtual void Spin(bool up) { }
    }
}
