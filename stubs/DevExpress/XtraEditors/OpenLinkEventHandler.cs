// Stand-in for DevExpress (not served): handler of a HyperLinkEdit's OpenLink.
namespace DevExpress.XtraEditors
{
    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);
}
