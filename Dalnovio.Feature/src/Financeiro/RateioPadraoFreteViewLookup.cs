/*
 * Same setup as RateioPadraoViewLookup: a search lookup over RateioPadraoEntity with nome as its
 * field list, kept as its own type.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Financeiro
{
    public class RateioPadraoFreteViewLookup : YodaViewLookup<RateioPadraoEntity>
    {
        public RateioPadraoFreteViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit = null) : base(a_context, a_lookup, a_textEdit, new[] { nameof(RateioPadraoEntity.nome) })
        {
        }
    }
}
