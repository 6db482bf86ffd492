// Stand-in for DevExpress (not served): the settings of a DateEdit (short date mask and formats to
// start with, the dates that may be picked).
using System;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit()
        {
            Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            DisplayFormat.FormatType = EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            DisplayFormat.FormatString = EditFormat.FormatString = "d";
        }

        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MinValue;
    }
}
