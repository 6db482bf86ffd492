// Stand-in for DevExpress (not served): the settings of a HyperLinkEdit (no buttons; a click on
// the text opens the link).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemHyperLinkEdit() { Buttons.Clear(); }

        public string Caption { get; set; }
        public bool SingleClick { get; set; } = true;

        public event OpenLinkEventHandler OpenLink;
        internal void RaiseOpenLink(object sender, OpenLinkEventArgs e) => OpenLink?.Invoke(sender, e);
    }
}
