// Stand-in for DevExpress (not served): the group of items of a LayoutControl (its Root).
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class LayoutControlGroup : BaseLayoutItem
    {
        private LayoutMode layoutMode;
        private DefaultBoolean enableIndentsWithoutBorders = DefaultBoolean.Default;

        public LayoutControlGroup()
        {
            OptionsTableLayoutGroup.ColumnDefinitions.Changed += (s, e) => OnChanged();
            OptionsTableLayoutGroup.RowDefinitions.Changed += (s, e) => OnChanged();
        }

        public LayoutMode LayoutMode { get => layoutMode; set { layoutMode = value; OnChanged(); } }
        public DefaultBoolean EnableIndentsWithoutBorders { get => enableIndentsWithoutBorders; set { enableIndentsWithoutBorders = value; OnChanged(); } }
        public OptionsTableLayoutGroup OptionsTableLayoutGroup { get; } = new OptionsTableLayoutGroup();
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
    }
}
