/*
 * Search lookup for countries, passing the pais and nome column names to the base lookup with the
 * editors it drives.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.TabelaPadrao
{
    public class PaisViewLookup : YodaViewLookup<PaisEntity>
    {

        public PaisViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "pais", "nome" })
        {

        }
    }
}
