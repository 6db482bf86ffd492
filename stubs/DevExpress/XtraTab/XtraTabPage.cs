// Stand-in for DevExpress (not served): a page of an XtraTabControl (a WinForms TabPage); a page
// that is not PageVisible is taken off the tab strip and comes back in its place.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;

        public XtraTabPage() { UseVisualStyleBackColor = true; }

        internal XtraTabControl Owner { get; set; }

        public bool PageVisible { get => pageVisible; set { pageVisible = value; Owner?.SyncPages(); } }
        public bool PageEnabled { get => Enabled; set => Enabled = value; }
    }
}
