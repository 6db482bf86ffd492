// Stand-in for DevExpress (not served): shows bar item links on a WinForms ToolStrip (buttons;
// edit items as caption and editor) and keeps the strip in step with the items' caption, image,
// state and visibility.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    internal static class BarItemLinkStrip
    {
        public static void Fill(ToolStrip strip, BarItemLinkCollection links, Font editorFont)
        {
            foreach (var link in links)
            {
                ToolStripItem entry;
                if (link.Item is BarEditItem edit) entry = new ToolStripControlHost(new BarEditItemHost(edit, editorFont));
                else
                {
                    var current = link;
                    entry = new ToolStripButton();
                    entry.Click += (s, e) => current.Item.PerformClick(current);
                }
                entry.Tag = link;
                strip.Items.Add(entry);
            }
            Update(strip);
        }

        public static void Update(ToolStrip strip)
        {
            foreach (ToolStripItem entry in strip.Items)
            {
                var link = (BarItemLink)entry.Tag;
                var item = link.Item;
                bool visible = link.Visible && item.Visibility != BarItemVisibility.Never && item.Visibility != BarItemVisibility.OnlyInCustomizing;
                if (entry.Available != visible) entry.Available = visible;
                if (entry is ToolStripControlHost host) { ((BarEditItemHost)host.Control).UpdateFromItem(); continue; }
                if (entry.Enabled != item.Enabled) entry.Enabled = item.Enabled;
                if (entry.Text != link.Caption) entry.Text = link.Caption;
                if (entry.ToolTipText != item.Hint) entry.ToolTipText = item.Hint;
                bool large = (item.RibbonStyle & RibbonItemStyles.Large) != 0;
                var image = item.PaintStyle == BarItemPaintStyle.Caption ? null : large ? item.LargeGlyph ?? item.Glyph : item.Glyph;
                if (entry.Image != image) entry.Image = image;
                var style = image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
                if (entry.DisplayStyle != style) entry.DisplayStyle = style;
                var relation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
                if (entry.TextImageRelation != relation) entry.TextImageRelation = relation;
                var scaling = large ? ToolStripItemImageScaling.SizeToFit : ToolStripItemImageScaling.None;
                if (entry.ImageScaling != scaling) entry.ImageScaling = scaling;
            }
        }
    }
}
