// Stand-in for DevExpress (not served): an image editor (a WinForms PictureBox). The value is an
// Image, or the bytes of one.
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PictureEdit : BaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();
        protected override Control CreateEditor() => new PictureBox { SizeMode = PictureBoxSizeMode.CenterImage };
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;

        public Image Image { get => ((PictureBox)Editor).Image; set => EditValue = value; }

        protected override void ShowValue()
        {
            var box = (PictureBox)Editor;
            if (box == null) return;
            box.Image = EditValue is Image i ? i : EditValue is byte[] b && b.Length > 0 ? Image.FromStream(new MemoryStream(b)) : null;
            // Squeeze zooms here, enlarging small images; DevExpress Squeeze only shrinks images
            // too large for the box.
            box.SizeMode = Properties.SizeMode == PictureSizeMode.Clip ? PictureBoxSizeMode.CenterImage
                : Properties.SizeMode == PictureSizeMode.Zoom || Properties.SizeMode == PictureSizeMode.Squeeze ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.StretchImage;
        }
    }
}
