/*
 * Lookup editor over TipoAnexoContratoEntity records that passes codigo and descricao as its
 * column list, with all other behaviour taken from YodaViewLookup.
 */
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class TipoAnexoContratoViewLookup : YodaViewLookup<TipoAnexoContratoEntity>
    {
        public TipoAnexoContratoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo"
                                                                , "descricao"
                                                                }) { }

    }
}
