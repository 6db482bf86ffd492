// Stand-in for DevExpress (not served): handler of TreeList.NodeCellStyle.
namespace DevExpress.XtraTreeList
{
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
}
