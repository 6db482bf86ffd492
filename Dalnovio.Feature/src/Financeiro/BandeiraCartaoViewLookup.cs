/*
 * Connects a DevExpress search lookup and an optional companion text box to BandeiraCartaoEntity
 * records, giving the base lookup codigo as its field list.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Financeiro
{
    public class BandeiraCartaoViewLookup : YodaViewLookup<BandeiraCartaoEntity>
    {
        public BandeiraCartaoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit = null) : base(a_context, a_lookup, a_textEdit, new[] { nameof(BandeiraCartaoEntity.codigo) })
        {
        }
    }
}
