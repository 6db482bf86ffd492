// Stand-in for DevExpress (not served): a cell of a LayoutControl: caption (text, where it sits,
// its look, an image before it), spacing around, size limits, visibility and its table cell.
// Every change makes the owning LayoutControl lay its items out again.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem
    {
        private string text = "";
        private bool textVisible = true;
        private Locations textLocation = Locations.Default;
        private LayoutVisibility visibility = LayoutVisibility.Always;
        private Utils.Padding spacing, padding;
        private SizeConstraintsType sizeConstraintsType;
        private Size minSize, maxSize;
        private Image image;

        public BaseLayoutItem()
        {
            OptionsTableLayoutItem.Changed += (s, e) => OnChanged();
            AppearanceItemCaption.Changed += (s, e) => OnChanged();
            OptionsToolTip.Changed += (s, e) => OnChanged();
        }

        internal LayoutControl Owner { get; set; }

        public string Name { get; set; }
        public string Text { get => text; set { text = value ?? ""; OnChanged(); } }
        public bool TextVisible { get => textVisible; set { textVisible = value; OnChanged(); } }
        public Locations TextLocation { get => textLocation; set { textLocation = value; OnChanged(); } }
        public LayoutVisibility Visibility { get => visibility; set { visibility = value; OnChanged(); } }
        public Utils.Padding Spacing { get => spacing; set { spacing = value; OnChanged(); } }
        public Utils.Padding Padding { get => padding; set { padding = value; OnChanged(); } }
        public SizeConstraintsType SizeConstraintsType { get => sizeConstraintsType; set { sizeConstraintsType = value; OnChanged(); } }
        public Size MinSize { get => minSize; set { minSize = value; OnChanged(); } }
        public Size MaxSize { get => maxSize; set { maxSize = value; OnChanged(); } }
        public Image Image { get => image; set { image = value; OnChanged(); } }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public OptionsTableLayoutItem OptionsTableLayoutItem { get; } = new OptionsTableLayoutItem();
        public BaseLayoutItemOptionsToolTip OptionsToolTip { get; } = new BaseLayoutItemOptionsToolTip();

        /// <summary>
        /// OnlyInCustomization counts as hidden here, since this stub has no customization mode.
        /// DevExpress shows such items while the layout is being customized.
        /// </summary>
        public bool Visible => visibility == LayoutVisibility.Always || visibility == LayoutVisibility.OnlyInRuntime;

        protected void OnChanged() => Owner?.ItemChanged(this);
    }
}
