/*
 * Search lookup for CNAE rows, passing the cnae and descricao column names to the base lookup
 * along with the editors it drives.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.TabelaPadrao
{
    public class CNAEViewLookup : YodaViewLookup<CNAEEntity>
    {

        public CNAEViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "cnae","descricao" })
        {

        }
    }
}
