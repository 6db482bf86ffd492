// Stand-in for DevExpress (not served): the groups of a ribbon page, in order.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        /// <summary>The first group whose text is exactly this text; null if none.</summary>
        public RibbonPageGroup GetGroupByText(string text) => this.FirstOrDefault(g => g.Text == text);
    }
}
