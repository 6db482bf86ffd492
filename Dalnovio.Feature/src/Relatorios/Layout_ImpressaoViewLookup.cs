/*
 * Search lookup over print layouts, bound to the given edit context and passing nome as its field
 * list.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    public class Layout_ImpressaoViewLookup : YodaViewLookup<Layout_ImpressaoEntity>
    {
        public Layout_ImpressaoViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit = null)
            : base(a_context, a_lookup, a_textEdit, new string[] { "nome" })
        {
        }
    }
}
