// Stand-in for DevExpress (not served): the pages of a ribbon, in order.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageCollection : Collection<RibbonPage>
    {
        /// <summary>The first page whose text is exactly this text; null if none.</summary>
        public RibbonPage GetPageByText(string text) => this.FirstOrDefault(p => p.Text == text);
    }
}
