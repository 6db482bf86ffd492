// Stand-in for DevExpress (not served): the columns of a lookup's drop-down list.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
    }
}
