// Stand-in for DevExpress (not served): the settings of a PictureEdit (how the image is fitted).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public RepositoryItemPictureEdit() { AutoHeight = false; }

        public DevExpress.XtraEditors.Controls.PictureSizeMode SizeMode { get; set; }
    }
}
