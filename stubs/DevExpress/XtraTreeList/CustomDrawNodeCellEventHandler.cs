// Stand-in for DevExpress (not served): handler of TreeList.CustomDrawNodeCell.
namespace DevExpress.XtraTreeList
{
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
}
