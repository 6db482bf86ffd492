/*
 * Connects a search lookup and its companion text box to TipoFollowupEntity records, configured
 * with the codigo and descricao columns.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Followup
{
    public class TipoFollowupViewLookup : YodaViewLookup<TipoFollowupEntity>
    {
        public TipoFollowupViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" })
        { } 
    }
}
