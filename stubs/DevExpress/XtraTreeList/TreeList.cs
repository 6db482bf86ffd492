// Stand-in for DevExpress (not served): a tree with columns, drawn as a header strip over a
// WinForms TreeView; each node keeps one value per column and shows them in its text.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : Panel
    {
        internal const int HeaderHeight = 20;
        internal readonly TreeView View = new TreeView { Dock = DockStyle.Fill };
        private readonly Panel header = new Panel { Dock = DockStyle.Top, Height = HeaderHeight };

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, View.Nodes);
            Controls.Add(View);
            Controls.Add(header);
            View.MouseDown += (s, e) => OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y + HeaderHeight, e.Delta));
            header.MouseDown += (s, e) => OnMouseDown(e);
            header.Paint += (s, e) =>
            {
                foreach (var c in Columns.Where(c => c.Visible))
                    e.Graphics.DrawString(c.Caption ?? c.FieldName, Font, Brushes.Black, c.Left, 3);
            };
        }

        /// <summary>Point in the list's own coordinates: the header strip, then the rows.</summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            if (point.Y < HeaderHeight)
            {
                var column = Columns.FirstOrDefault(c => c.Visible && point.X >= c.Left && point.X < c.Left + c.Width);
                return new TreeListHitInfo(column != null ? HitInfoType.Column : HitInfoType.None, column, null);
            }
            var tn = View.GetNodeAt(point.X, point.Y - HeaderHeight);
            var node = tn?.Tag as TreeListNode;
            return new TreeListHitInfo(node != null ? HitInfoType.Cell : HitInfoType.Empty, null, node);
        }

        public void BeginUpdate() => View.BeginUpdate();
        public void EndUpdate() { View.EndUpdate(); header.Invalidate(); }

        /// <summary>Values are written straight into the nodes here: no open editor holds any.</summary>
        public void PostEditor() { }

        internal void ColumnsChanged() => header.Invalidate();
    }
}
