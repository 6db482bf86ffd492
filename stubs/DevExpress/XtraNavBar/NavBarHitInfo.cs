// Stand-in for DevExpress (not served): what lies at a point of a nav bar (a group caption, a
// link of a group, the expand button).
namespace DevExpress.XtraNavBar
{
    public class NavBarHitInfo
    {
        public NavBarGroup Group { get; internal set; }
        public NavBarItemLink Link { get; internal set; }
        public bool InLink => Link != null;
        public bool InGroupCaption { get; internal set; }
        internal bool InExpandButton { get; set; }
    }
}
