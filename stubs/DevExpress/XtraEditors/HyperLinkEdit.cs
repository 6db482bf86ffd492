// Stand-in for DevExpress (not served): a text shown as a link (blue, underlined, hand cursor).
// A click raises Click and OpenLink; a web address no handler took is opened by the system.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class HyperLinkEdit : ButtonEdit
    {
        public HyperLinkEdit()
        {
            Box.ForeColor = Color.SteelBlue;
            Box.Cursor = Cursors.Hand;
            Box.ReadOnly = true;
            Box.Click += (s, e) => { if (Properties.SingleClick) RaiseOpenLink(); };
            Box.DoubleClick += (s, e) => { if (!Properties.SingleClick) RaiseOpenLink(); };
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemHyperLinkEdit();
        public new RepositoryItemHyperLinkEdit Properties => (RepositoryItemHyperLinkEdit)base.Properties;

        public event OpenLinkEventHandler OpenLink;

        protected override bool TextLocked => true;

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); Box.Font = new Font(Font, FontStyle.Underline); }

        private void RaiseOpenLink()
        {
            var e = new OpenLinkEventArgs(EditValue);
            OpenLink?.Invoke(this, e);
            Properties.RaiseOpenLink(this, e);
            var link = Convert.ToString(e.EditValue);
            if (!e.Handled && Uri.TryCreate(link, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
                try { Process.Start(link); } catch (Exception) { }
        }
    }
}
