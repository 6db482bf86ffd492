// Stand-in for DevExpress (not served): what the user may rearrange in a TreeList.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsCustomization
    {
        private readonly TreeList owner;
        internal TreeListOptionsCustomization(TreeList owner) { this.owner = owner; }

        private bool allowColumnResizing = true;
        public bool AllowColumnResizing { get => allowColumnResizing; set { allowColumnResizing = value; owner.ApplyOptions(); } }
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
    }
}
