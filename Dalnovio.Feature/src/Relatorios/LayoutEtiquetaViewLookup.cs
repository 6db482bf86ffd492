/*
 * Search lookup over label layouts, bound to the given edit context and passing codigo as its
 * field list.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Relatorios
{
    public class LayoutEtiquetaViewLookup : YodaViewLookup<LayoutEtiquetaEntity>
    {
        public LayoutEtiquetaViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit=null)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo" })
        {
        }
    }
}
