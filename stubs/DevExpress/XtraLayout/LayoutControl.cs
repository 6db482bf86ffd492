// Stand-in for DevExpress (not served): a control that places other controls in layout items.
// Its Root group in Table mode places each item in the cells of the column and row definitions;
// items in other modes are stacked one per row. The item's caption is drawn beside (or above)
// its control; hidden items take no room, so AutoSize rows holding only hidden items collapse.
// Height left over goes to the rows of items that can grow (grids, panels, memos); rows that do
// not fit scroll.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : ScrollableControl
    {
        private const int CaptionGap = 4;
        private int updating;
        private bool arranging;
        private readonly Dictionary<LayoutControlItem, Rectangle> captions = new Dictionary<LayoutControlItem, Rectangle>();
        private readonly Dictionary<LayoutControlItem, int> preferredHeights = new Dictionary<LayoutControlItem, int>();
        private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();

        public LayoutControl()
        {
            Root = new LayoutControlGroup { Owner = this };
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public LayoutControlGroup Root { get; }
        public LayoutControlOptionsView OptionsView { get; } = new LayoutControlOptionsView();
        /// <summary>
        /// Items lists only the layout items placed directly in Root, so nested groups and their
        /// items are never laid out, and groups themselves are left out. DevExpress's
        /// LayoutControl.Items lists every item at any depth, groups included.
        /// </summary>
        public IEnumerable<LayoutControlItem> Items => Root.Items.OfType<LayoutControlItem>();

        /// <summary>Puts the control into a new item of the root group.</summary>
        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = new LayoutControlItem { Control = control, Owner = this };
            item.Text = text;
            Root.Items.Add(item);
            control.Dock = DockStyle.None;
            // The layout places the control itself; a WinForms margin would only widen the scroll area.
            control.Margin = System.Windows.Forms.Padding.Empty;
            preferredHeights[item] = control.Height;
            control.SizeChanged += (s, e) => { if (!arranging) { preferredHeights[item] = control.Height; ItemChanged(item); } };
            Controls.Add(control);
            ItemChanged(item);
            return item;
        }

        public LayoutControlItem GetItemByControl(Control control) => control == null ? null : Items.FirstOrDefault(i => i.Control == control);

        public void BeginUpdate() => updating++;
        public void EndUpdate() { if (--updating <= 0) { updating = 0; Arrange(); } }

        internal void ItemChanged(BaseLayoutItem item) { if (updating == 0) Arrange(); }

        protected override void OnLayout(LayoutEventArgs levent) { base.OnLayout(levent); if (updating == 0 && !arranging) Arrange(); }

        private int Indent => Root.EnableIndentsWithoutBorders == DefaultBoolean.False || !OptionsView.EnableIndentsInGroupsWithoutBorders ? 0 : 2;

        private Font CaptionFont(BaseLayoutItem item) => item.AppearanceItemCaption.Options.UseFont && item.AppearanceItemCaption.Font != null ? item.AppearanceItemCaption.Font : Font;

        private static bool HasCaption(BaseLayoutItem item) => item.TextVisible && item.Text.Length > 0;

        private Size CaptionSize(BaseLayoutItem item)
        {
            if (!HasCaption(item)) return Size.Empty;
            var size = TextRenderer.MeasureText(item.Text, CaptionFont(item));
            // Each caption is measured on its own, so controls in different rows can start at
            // different x positions. DevExpress aligns caption widths across items so that their
            // controls line up.
            return new Size(size.Width + (item.Image != null ? item.Image.Width + 2 : 0) + CaptionGap, Math.Max(size.Height, item.Image?.Height ?? 0));
        }

        private static bool OnTop(BaseLayoutItem item) => item.TextLocation == Locations.Top || item.TextLocation == Locations.Bottom;

        /// <summary>Whether the control keeps its own height (single-line editors, buttons).</summary>
        private static bool FixedHeight(Control c)
            => c is DevExpress.XtraEditors.BaseEdit e ? e.Properties.AutoHeight : c is ButtonBase || c is Label;

        /// <summary>The height an item's control asks for: its own (editors), or the height it had
        /// when it was put in the layout or was last given by code (controls that can grow).</summary>
        private int ControlHeight(LayoutControlItem item)
        {
            int h = FixedHeight(item.Control) || !preferredHeights.TryGetValue(item, out var preferred) ? item.Control.Height : preferred;
            // Only the heights of MinSize and MaxSize are applied here and their widths are
            // ignored. Custom size constraints in DevExpress limit both width and height.
            if (item.SizeConstraintsType == SizeConstraintsType.Custom)
            {
                if (item.MinSize.Height > 0) h = Math.Max(h, item.MinSize.Height);
                if (item.MaxSize.Height > 0) h = Math.Min(h, item.MaxSize.Height);
            }
            return h;
        }

        /// <summary>The height an item needs: its control, its caption above it, its spacing.</summary>
        private int NeededHeight(LayoutControlItem item)
        {
            var caption = CaptionSize(item);
            int h = OnTop(item) ? caption.Height + ControlHeight(item) : Math.Max(caption.Height, ControlHeight(item));
            return h + item.Spacing.Top + item.Spacing.Bottom + item.Padding.Top + item.Padding.Bottom;
        }

        /// <summary>Items that can grow: controls that do not keep their own height, with no maximum set.</summary>
        private static bool Stretches(LayoutControlItem item)
            => !FixedHeight(item.Control) && !(item.SizeConstraintsType == SizeConstraintsType.Custom && item.MaxSize.Height > 0);

        /// <summary>Computes the cells and places every control; hides the controls of hidden items.</summary>
        private void Arrange()
        {
            if (arranging) return;
            arranging = true;
            try
            {
                captions.Clear();
                var visible = Items.Where(i => i.Visible).ToList();
                foreach (var item in Items) item.Control.Visible = item.Visible;

                bool table = Root.LayoutMode == LayoutMode.Table && Root.OptionsTableLayoutGroup.ColumnDefinitions.Count > 0;
                var colDefs = table ? Root.OptionsTableLayoutGroup.ColumnDefinitions.ToList() : new List<ColumnDefinition> { new ColumnDefinition() };
                var rowDefs = table ? Root.OptionsTableLayoutGroup.RowDefinitions.ToList() : new List<RowDefinition>();
                Func<LayoutControlItem, (int row, int col, int rowSpan, int colSpan)> cell = i => table
                    ? (i.OptionsTableLayoutItem.RowIndex, i.OptionsTableLayoutItem.ColumnIndex, Math.Max(1, i.OptionsTableLayoutItem.RowSpan), Math.Max(1, i.OptionsTableLayoutItem.ColumnSpan))
                    : (visible.IndexOf(i), 0, 1, 1);
                int rowCount = Math.Max(rowDefs.Count, visible.Count == 0 ? 0 : visible.Max(i => cell(i).row + cell(i).rowSpan));
                while (rowDefs.Count < rowCount) rowDefs.Add(new RowDefinition());

                int indent = Indent;
                int width = Math.Max(0, ClientSize.Width - Padding.Horizontal - 2 * indent);
                int height = Math.Max(0, ClientSize.Height - Padding.Vertical - 2 * indent);

                // Columns: absolute widths first, the rest shared by the percent columns.
                var colW = new int[colDefs.Count];
                double absolute = colDefs.Where(c => c.SizeType == SizeType.Absolute).Sum(c => c.Width);
                double shares = colDefs.Where(c => c.SizeType != SizeType.Absolute).Sum(c => c.Width);
                double left = Math.Max(0, width - absolute), x0 = 0;
                for (int c = 0; c < colDefs.Count; c++)
                {
                    double w = colDefs[c].SizeType == SizeType.Absolute ? colDefs[c].Width : shares > 0 ? left * colDefs[c].Width / shares : 0;
                    colW[c] = (int)Math.Round(x0 + w) - (int)Math.Round(x0);
                    x0 += w;
                }

                // Rows: AutoSize as high as their single-row items, Absolute fixed, Percent share the rest.
                var rowH = new int[rowDefs.Count];
                for (int r = 0; r < rowDefs.Count; r++)
                {
                    if (rowDefs[r].SizeType == SizeType.Absolute) rowH[r] = (int)rowDefs[r].Height;
                    else if (rowDefs[r].SizeType == SizeType.AutoSize)
                        rowH[r] = visible.Where(i => cell(i).row == r && cell(i).rowSpan == 1).Select(NeededHeight).DefaultIfEmpty(0).Max();
                }
                int rest = height - rowH.Sum();
                var percentRows = Enumerable.Range(0, rowDefs.Count).Where(r => rowDefs[r].SizeType == SizeType.Percent).ToList();
                if (percentRows.Count > 0)
                {
                    double total = percentRows.Sum(r => rowDefs[r].Height);
                    foreach (int r in percentRows) rowH[r] = total > 0 ? (int)(Math.Max(0, rest) * rowDefs[r].Height / total) : 0;
                }
                else if (rest > 0)
                {
                    // Rows holding items that can grow share the height left over.
                    var stretching = Enumerable.Range(0, rowDefs.Count).Where(r => rowDefs[r].SizeType == SizeType.AutoSize && visible.Any(i => cell(i).row == r && Stretches(i))).ToList();
                    foreach (int r in stretching) rowH[r] += rest / stretching.Count;
                }
                // Items spanning rows: the last row they span grows to fit them.
                foreach (var item in visible.Where(i => cell(i).rowSpan > 1))
                {
                    var (r, _, rs, _) = cell(item);
                    int last = Math.Min(rowDefs.Count, r + rs) - 1, have = 0;
                    for (int k = r; k <= last; k++) have += rowH[k];
                    if (last >= 0 && rowDefs[last].SizeType == SizeType.AutoSize && have < NeededHeight(item)) rowH[last] += NeededHeight(item) - have;
                }

                var colX = new int[colDefs.Count + 1];
                for (int c = 0; c < colDefs.Count; c++) colX[c + 1] = colX[c] + colW[c];
                var rowY = new int[rowDefs.Count + 1];
                for (int r = 0; r < rowDefs.Count; r++) rowY[r + 1] = rowY[r] + rowH[r];

                var origin = new Point(Padding.Left + indent + AutoScrollPosition.X, Padding.Top + indent + AutoScrollPosition.Y);
                foreach (var item in visible)
                {
                    var (r, c, rs, cs) = cell(item);
                    c = Math.Min(Math.Max(0, c), colDefs.Count - 1);
                    int cEnd = Math.Min(colDefs.Count, c + cs), rEnd = Math.Min(rowDefs.Count, r + rs);
                    var area = new Rectangle(origin.X + colX[c], origin.Y + rowY[r], colX[cEnd] - colX[c], rowY[rEnd] - rowY[r]);
                    area = new Rectangle(area.X + item.Spacing.Left + item.Padding.Left, area.Y + item.Spacing.Top + item.Padding.Top,
                        Math.Max(0, area.Width - item.Spacing.Width - item.Padding.Width), Math.Max(0, area.Height - item.Spacing.Height - item.Padding.Height));
                    Place(item, area);
                }
                int needed = rowY[rowDefs.Count] + Padding.Vertical + 2 * indent;
                // AutoScrollMinSize is set only when AutoScroll is on, and ScrollableControl
                // leaves AutoScroll false by default, so rows that do not fit get no scroll bar
                // unless code turns it on. DevExpress's LayoutControl shows its own scroll bars
                // when the items do not fit.
                if (AutoScroll) AutoScrollMinSize = needed > ClientSize.Height ? new Size(0, needed) : Size.Empty;
            }
            finally { arranging = false; }
            Invalidate();
        }

        /// <summary>Places an item's caption and control inside its area.</summary>
        private void Place(LayoutControlItem item, Rectangle area)
        {
            var caption = CaptionSize(item);
            Rectangle text, rest;
            switch (item.TextLocation)
            {
                case Locations.Top:
                    text = new Rectangle(area.X, area.Y, area.Width, caption.Height);
                    rest = new Rectangle(area.X, area.Y + caption.Height, area.Width, Math.Max(0, area.Height - caption.Height)); break;
                case Locations.Bottom:
                    text = new Rectangle(area.X, area.Bottom - caption.Height, area.Width, caption.Height);
                    rest = new Rectangle(area.X, area.Y, area.Width, Math.Max(0, area.Height - caption.Height)); break;
                case Locations.Right:
                    text = new Rectangle(area.Right - caption.Width, area.Y, caption.Width, Math.Max(caption.Height, 1));
                    rest = new Rectangle(area.X, area.Y, Math.Max(0, area.Width - caption.Width), area.Height); break;
                default:
                    text = new Rectangle(area.X, area.Y, caption.Width, Math.Max(caption.Height, 1));
                    rest = new Rectangle(area.X + caption.Width, area.Y, Math.Max(0, area.Width - caption.Width), area.Height); break;
            }
            if (HasCaption(item)) captions[item] = text;
            int h = FixedHeight(item.Control) ? Math.Min(item.Control.Height, rest.Height) : rest.Height;
            if (item.SizeConstraintsType == SizeConstraintsType.Custom && item.MaxSize.Height > 0) h = Math.Min(h, item.MaxSize.Height);
            item.Control.Bounds = new Rectangle(rest.X, rest.Y, rest.Width, Math.Max(0, h));
            if (!OnTop(item) && HasCaption(item)) captions[item] = new Rectangle(text.X, rest.Y, text.Width, Math.Max(h, caption.Height));
            // ImmediateToolTip is ignored: the WinForms ToolTip appears after its usual delay,
            // whereas DevExpress shows such a tool tip at once.
            toolTip.SetToolTip(item.Control, item.OptionsToolTip.ToolTip.Length > 0 ? item.OptionsToolTip.ToolTip : null);
        }

        /// <summary>Draws the captions (and their images) of the visible items.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var pair in captions)
            {
                var item = pair.Key;
                var r = pair.Value;
                if (item.Image != null) { e.Graphics.DrawImage(item.Image, r.X, r.Y + (r.Height - item.Image.Height) / 2); r = new Rectangle(r.X + item.Image.Width + 2, r.Y, Math.Max(0, r.Width - item.Image.Width - 2), r.Height); }
                var align = item.AppearanceItemCaption.TextOptions.HAlignment;
                var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | (align == HorzAlignment.Far ? TextFormatFlags.Right : align == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                // Only the caption appearance's font, fore color and horizontal alignment are
                // used, and its other settings, such as back color, are not drawn.
                var color = item.AppearanceItemCaption.Options.UseForeColor ? item.AppearanceItemCaption.ForeColor : ForeColor;
                if (item.TextLocation == Locations.Top) flags = (flags & ~TextFormatFlags.VerticalCenter) | TextFormatFlags.Bottom;
                TextRenderer.DrawText(e.Graphics, item.Text, CaptionFont(item), r, color, flags);
            }
        }

        protected override void Dispose(bool disposing) { if (disposing) toolTip.Dispose(); base.Dispose(disposing); }
    }
}
