// Stand-in for DevExpress (not served): the layout of a nav bar: the expand button row, then each
// group's caption row and, for an expanded group, one row per link.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraNavBar.ViewInfo
{
    public class NavBarViewInfo
    {
        private readonly NavBarControl owner;
        internal readonly Dictionary<NavBarGroup, Rectangle> Groups = new Dictionary<NavBarGroup, Rectangle>();
        internal readonly Dictionary<NavBarItemLink, Rectangle> Links = new Dictionary<NavBarItemLink, Rectangle>();
        internal Rectangle ExpandButton;

        internal NavBarViewInfo(NavBarControl owner) { this.owner = owner; }

        internal int HeaderHeight => owner.Font.Height + 10;

        internal void Calc()
        {
            Groups.Clear();
            Links.Clear();
            int width = owner.ClientSize.Width, y = 0;
            ExpandButton = owner.OptionsNavPane.ShowExpandButton ? new Rectangle(0, 0, width, HeaderHeight) : Rectangle.Empty;
            y = ExpandButton.Bottom;
            if (owner.OptionsNavPane.NavPaneState == NavPaneState.Collapsed) return;
            foreach (var group in owner.Groups)
            {
                Groups[group] = new Rectangle(0, y, width, HeaderHeight);
                y += HeaderHeight;
                if (!group.Expanded) continue;
                foreach (var link in group.ItemLinks)
                {
                    int height = owner.LinkFont(link, link.State).Height + 8;
                    Links[link] = new Rectangle(0, y, width, height);
                    y += height;
                }
            }
        }

        public NavLinkInfoArgs GetLinkInfo(NavBarItemLink link) => Links.TryGetValue(link, out var bounds) ? new NavLinkInfoArgs(link, bounds) : null;

        internal NavBarHitInfo CalcHitInfo(Point point)
        {
            var hit = new NavBarHitInfo { InExpandButton = ExpandButton.Contains(point) };
            foreach (var pair in Groups)
                if (pair.Value.Contains(point)) { hit.Group = pair.Key; hit.InGroupCaption = true; }
            foreach (var pair in Links)
                if (pair.Value.Contains(point)) { hit.Group = pair.Key.Group; hit.Link = pair.Key; }
            return hit;
        }
    }
}
