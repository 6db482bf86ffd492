// Stand-in for DevExpress (not served): the settings check editors share: the caption beside the box.
namespace DevExpress.XtraEditors.Repository
{
    public class BaseRepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; } = "";
    }
}
