/*
 * Lookup editor over MotivoDanoEntity records that passes only descricao as its column list.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class MotivoDanoViewLookUp : YodaViewLookup<MotivoDanoEntity>
    {
        public MotivoDanoViewLookUp(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "descricao" }) { }
    }
}
