/*
 * Search lookup for municipalities, handing the base lookup the ibge and nome column names plus
 * the search and text editors it fills.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.TabelaPadrao
{
    public class MunicipioViewLookup : YodaViewLookup<MunicipioEntity>
    {

        public MunicipioViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "ibge", "nome" })
        {

        }
    }
}
