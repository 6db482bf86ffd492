// Stand-in for DevExpress (not served): the settings of a TimeEdit (a time-of-day mask to start with).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTimeEdit : RepositoryItemSpinEdit
    {
        public RepositoryItemTimeEdit()
        {
            Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            Mask.EditMask = "T";
            Mask.UseMaskAsDisplayFormat = true;
        }
    }
}
