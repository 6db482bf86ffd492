/*
 * Connects a search lookup and an optional companion text box to LayoutCobrancaEntity records,
 * giving the base lookup nome as its field list.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Financeiro
{
    public class LayoutCobrancaViewLookup : YodaViewLookup<LayoutCobrancaEntity>
    {
        public LayoutCobrancaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit = null) : base(a_context, a_lookup, a_textEdit, new[] { nameof(LayoutCobrancaEntity.nome) })
        {
        }
    }
}
