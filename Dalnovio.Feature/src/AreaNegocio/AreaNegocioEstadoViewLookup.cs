/*
 * Sets up a YodaViewLookup over AreaNegocioEstadoEntity for a DevExpress SearchLookUpEdit and
 * TextEdit, giving the base only the column name "nome" and null as its last argument.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.AreaNegocio
{
    public class AreaNegocioEstadoViewLookup : YodaViewLookup<AreaNegocioEstadoEntity>
    {
        public AreaNegocioEstadoViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "nome" }, null)
        {
        }
    }
}
