// Stand-in for DevExpress (not served): the settings of a GridLookUpEdit.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemGridLookUpEdit : RepositoryItemGridLookUpEditBase
    {
    }
}
