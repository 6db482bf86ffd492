// Stand-in for DevExpress (not served): the settings of a SearchLookUpEdit.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemSearchLookUpEdit : RepositoryItemGridLookUpEditBase
    {
    }
}
