// Stand-in for DevExpress (not served): the skinned form is a plain WinForms form here; its
// background image (BackgroundImageStore) is the form's background image.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public Image BackgroundImageStore { get => BackgroundImage; set => BackgroundImage = value; }
        public ImageLayout BackgroundImageLayoutStore { get => BackgroundImageLayout; set => BackgroundImageLayout = value; }
    }
}
