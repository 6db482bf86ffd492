/*
 * Search lookup for street types, handing the base lookup the tipologradouro and descricao column
 * names plus the search and text editors it fills.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.TabelaPadrao
{
    public class TipoLogradouroViewLookup : YodaViewLookup<TipoLogradouroEntity>
    {

        public TipoLogradouroViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "tipologradouro", "descricao" })
        {

        }
    }
}
