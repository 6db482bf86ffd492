/*
 * Ties a search lookup and its text edit to AtivoClienteEntity records, handing the base lookup
 * the two field names "codigo" and "numero_serie".
 */
using DevExpress.XtraEditors;

using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.Negocio
{
    public class AtivoClienteViewLookup : YodaViewLookup<AtivoClienteEntity>
    {
        public AtivoClienteViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "numero_serie" }, null)
        {
        }
    }
}
