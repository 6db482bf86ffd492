/*
 * Lookup editor over ItemContratoEntity records that passes only codigo as its column list.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class ItemContratoViewLookup : YodaViewLookup<ItemContratoEntity>
    {
        public ItemContratoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo" }) { }
    }
}
