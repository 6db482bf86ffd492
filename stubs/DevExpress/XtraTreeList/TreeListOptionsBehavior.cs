// Stand-in for DevExpress (not served): whether a TreeList's cells can be edited and whether a
// double click opens a node.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        private readonly TreeList owner;
        internal TreeListOptionsBehavior(TreeList owner) { this.owner = owner; }

        private bool editable = true;
        public bool Editable { get => editable; set { editable = value; owner.ApplyOptions(); } }
        public bool AllowExpandOnDblClick { get; set; } = true;
    }
}
