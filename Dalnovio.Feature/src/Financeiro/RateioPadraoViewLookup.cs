/*
 * Connects a search lookup and an optional companion text box to RateioPadraoEntity records,
 * giving the base lookup nome as its field list.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Financeiro
{
    public class RateioPadraoViewLookup : YodaViewLookup<RateioPadraoEntity>
    {
        public RateioPadraoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit = null) : base(a_context, a_lookup, a_textEdit, new[] { nameof(RateioPadraoEntity.nome) })
        {
        }
    }
}
