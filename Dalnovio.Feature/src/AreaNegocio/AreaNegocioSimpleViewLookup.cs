/*
 * Sets up a YodaViewLookup over AreaNegocioEntity with the columns "codigo" and "descricao".
 * Unlike AreaNegocioViewLookup, its TextEdit argument defaults to null, so callers may pass only
 * the context and the lookup.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.AreaNegocio
{
    public class AreaNegocioSimpleViewLookup : YodaViewLookup<AreaNegocioEntity>
    {
        public AreaNegocioSimpleViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit = null)
            : base(a_context, a_lookup, a_textEdit, new string[2] { "codigo", "descricao" }, null)
        {
        }
    }
}
