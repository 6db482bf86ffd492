// Stand-in for DevExpress (not served): every bar item a BarManager knows (Add returns the index).
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraBars
{
    public class BarManagerItems : IEnumerable<BarItem>
    {
        private readonly List<BarItem> items = new List<BarItem>();
        private readonly BarManager owner;
        internal BarManagerItems(BarManager owner) { this.owner = owner; }

        public int Count => items.Count;
        public BarItem this[int index] => items[index];

        public int Add(BarItem item)
        {
            int at = items.IndexOf(item);
            if (at >= 0) return at;
            items.Add(item);
            item.Manager = owner;
            return items.Count - 1;
        }

        public void AddRange(BarItem[] list) { foreach (var i in list) Add(i); }
        public bool Contains(BarItem item) => items.Contains(item);
        public void Remove(BarItem item) => items.Remove(item);

        public IEnumerator<BarItem> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
