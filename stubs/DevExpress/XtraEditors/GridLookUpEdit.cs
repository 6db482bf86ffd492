// Stand-in for DevExpress (not served): a lookup editor with a grid drop-down.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class GridLookUpEdit : GridLookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemGridLookUpEdit();
        public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)base.Properties;
    }
}
