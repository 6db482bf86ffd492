// Stand-in for DevExpress (not served): a navigation pane drawn on a WinForms control: groups
// with their links (see NavBarViewInfo for the layout), hot-tracking under the mouse, LinkClicked
// on a left click of a link, a click on a group caption opens or closes the group, and the
// header button collapses the pane to a strip or opens it again. CustomDrawLink lets the owner
// draw under (or instead of) a link's caption.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraNavBar.ViewInfo;

namespace DevExpress.XtraNavBar
{
    public class NavBarControl : Control, ISupportInitialize
    {
        private readonly NavBarViewInfo viewInfo;
        private int updates;
        private NavBarItemLink hot, pressed;

        public NavBarControl()
        {
            viewInfo = new NavBarViewInfo(this);
            Groups = new NavBarGroupCollection(this);
            OptionsNavPane = new NavPaneOptions(this);
            DoubleBuffered = true;
            BackColor = SystemColors.Window;
        }

        public NavBarGroupCollection Groups { get; }
        public NavBarGroup ActiveGroup { get; set; }
        public NavPaneOptions OptionsNavPane { get; }

        public event CustomDrawNavBarElementEventHandler CustomDrawLink;

        public void BeginInit() { }
        public void EndInit() => LayoutChanged();
        public void BeginUpdate() => updates++;
        public void EndUpdate() { if (updates > 0) updates--; LayoutChanged(); }

        public NavBarHitInfo CalcHitInfo(Point point) => viewInfo.CalcHitInfo(point);

        internal void LayoutChanged()
        {
            if (updates > 0) return;
            viewInfo.Calc();
            Invalidate();
        }

        internal void ApplyPaneState()
        {
            Width = OptionsNavPane.NavPaneState == NavPaneState.Collapsed ? viewInfo.HeaderHeight + 8 : OptionsNavPane.ExpandedWidth;
            LayoutChanged();
        }

        internal Font LinkFont(NavBarItemLink link, ObjectState state)
        {
            var look = state == ObjectState.Pressed ? link.Item.AppearancePressed : state == ObjectState.Hot ? link.Item.AppearanceHotTracked : link.Item.Appearance;
            return look.Options.UseFont && look.Font != null ? look.Font : link.Item.Appearance.Options.UseFont && link.Item.Appearance.Font != null ? link.Item.Appearance.Font : Font;
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); LayoutChanged(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            bool collapsed = OptionsNavPane.NavPaneState == NavPaneState.Collapsed;
            if (!viewInfo.ExpandButton.IsEmpty)
            {
                g.FillRectangle(SystemBrushes.Control, viewInfo.ExpandButton);
                TextRenderer.DrawText(g, collapsed ? "»" : "«", Font, viewInfo.ExpandButton, ForeColor, collapsed ? TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter : TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            }
            foreach (var pair in viewInfo.Groups)
            {
                var r = pair.Value;
                g.FillRectangle(SystemBrushes.ControlLight, r);
                int x = 4;
                var image = pair.Key.SmallImage ?? pair.Key.LargeImage;
                if (image != null) { g.DrawImage(image, new Rectangle(x, r.Y + 2, r.Height - 4, r.Height - 4)); x += r.Height; }
                using (var bold = new Font(Font, FontStyle.Bold))
                    TextRenderer.DrawText(g, pair.Key.Caption, bold, new Rectangle(x, r.Y, r.Width - x, r.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            foreach (var pair in viewInfo.Links)
            {
                var args = new CustomDrawNavBarElementEventArgs(viewInfo.GetLinkInfo(pair.Key), g);
                CustomDrawLink?.Invoke(this, args);
                if (args.Handled) continue;
                var r = pair.Value;
                TextRenderer.DrawText(g, pair.Key.Item.Caption, LinkFont(pair.Key, pair.Key.State), new Rectangle(r.X + 12, r.Y, r.Width - 12, r.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        private void SetHot(NavBarItemLink link)
        {
            if (hot == link) return;
            if (hot != null && hot.State == ObjectState.Hot) hot.State = ObjectState.Normal;
            hot = link;
            if (hot != null && hot.State != ObjectState.Pressed) hot.State = ObjectState.Hot;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e) { SetHot(CalcHitInfo(e.Location).Link); base.OnMouseMove(e); }
        protected override void OnMouseLeave(EventArgs e) { SetHot(null); base.OnMouseLeave(e); }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            SetHot(hit.Link);
            if (e.Button == MouseButtons.Left && hit.Link != null) { pressed = hit.Link; pressed.State = ObjectState.Pressed; Invalidate(); }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left) return;
            var hit = CalcHitInfo(e.Location);
            if (pressed != null)
            {
                var link = pressed;
                pressed = null;
                link.State = hit.Link == link ? ObjectState.Hot : ObjectState.Normal;
                Invalidate();
                if (hit.Link == link) link.Item.RaiseLinkClicked(link);
            }
            else if (hit.InExpandButton)
                OptionsNavPane.NavPaneState = OptionsNavPane.NavPaneState == NavPaneState.Collapsed ? NavPaneState.Expanded : NavPaneState.Collapsed;
            else if (hit.InGroupCaption) hit.Group.Expanded = !hit.Group.Expanded;
        }
    }
}
