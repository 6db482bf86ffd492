// Stand-in for DevExpress (not served): a bar item as it appears in one bar or menu.
namespace DevExpress.XtraBars
{
    public class BarItemLink
    {
        internal BarItemLink(BarItem item) { Item = item; }

        public BarItem Item { get; }
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        private string caption;
        /// <summary>The item's caption unless this link was given its own.</summary>
        public string Caption { get => caption ?? Item.Caption; set => caption = value; }
    }
}
