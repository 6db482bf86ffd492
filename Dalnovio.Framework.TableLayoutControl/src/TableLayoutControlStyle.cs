/*
 * Supplies the fonts shared by the layout helpers and applies a skin across a control tree. Each
 * font method returns a new Font on every call. SetSkin reskins a control, then recurses into its
 * children.
 */
using DevExpress.LookAndFeel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnovio.Framework.TableLayoutControl
{
    /// <summary>
    /// Classe de estilo da listagem, possui os atributos padrões de controles
    /// </summary>
    public class TableLayoutControlStyle
    {
        public static Font ColumnHeader()
        {
            return new Font("Arial", 10);
        }

        public static Font ColumnOrdered()
        {
            return new Font("Arial", 10, FontStyle.Bold);
        }

        public static Font ColumnCell()
        {
            return new Font("Arial", 10);
        }

        public static Font ComponentViewEdit()
        {
            // Editors get 12 points, larger than the 10-point grid and label fonts.
            return new Font("Arial", 12);
        }

        public static Font LabelControl()
        {
            return new Font("Arial", 10);
        }

        public static void SetSkin(Control a_control, bool a_forceSkinChild = false)
        {

            if (a_control is ISupportLookAndFeel)
            {

                // A control with its own look and feel stops the walk here, children included,
                // unless a_forceSkinChild is true.
                if (!((ISupportLookAndFeel)a_control).LookAndFeel.UseDefaultLookAndFeel && !a_forceSkinChild)
                {
                    return;
                }
                if (((ISupportLookAndFeel)a_control).LookAndFeel.UseDefaultLookAndFeel)
                {
                    ((ISupportLookAndFeel)a_control).LookAndFeel.UseDefaultLookAndFeel = false;
                    ((ISupportLookAndFeel)a_control).LookAndFeel.SkinName = "Office 2016 Colorful";
                }
            }

            // Children are visited without the force flag, so a forced parent does not force its
            // descendants.
            foreach (Control Control in a_control.Controls)
                SetSkin(Control);

        }

    }
}
