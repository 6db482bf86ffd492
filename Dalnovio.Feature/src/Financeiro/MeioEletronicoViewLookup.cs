/*
 * Connects a search lookup and an optional companion text box to MeioEletronicoEntity records,
 * giving the base lookup codigo as its field list.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Financeiro
{
    public class MeioEletronicoViewLookup : YodaViewLookup<MeioEletronicoEntity>
    {
        public MeioEletronicoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit = null) : base(a_context, a_lookup, a_textEdit, new[] { nameof(MeioEletronicoEntity.codigo) })
        {
        }
    }
}
