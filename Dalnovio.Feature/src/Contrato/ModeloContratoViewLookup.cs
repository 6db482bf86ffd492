/*
 * Lookup editor over ModeloContratoEntity records that passes codigo and descricao as its column
 * list to YodaViewLookup.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class ModeloContratoViewLookup : YodaViewLookup<ModeloContratoEntity>
    {
        public ModeloContratoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo"
                                                                , "descricao" }) { }

    }
}
