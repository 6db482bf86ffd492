/*
 * Sets up a YodaViewLookup over AreaNegocioEntity for a SearchLookUpEdit and a required TextEdit,
 * passing the columns "codigo" and "descricao" and a null last argument.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.AreaNegocio
{
    public class AreaNegocioViewLookup : YodaViewLookup<AreaNegocioEntity>
    {
        public AreaNegocioViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[2] { "codigo", "descricao" }, null)
        {
        }
    }
}
