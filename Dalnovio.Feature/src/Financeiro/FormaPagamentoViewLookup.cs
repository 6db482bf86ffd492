/*
 * Connects a search lookup and an optional text box to FormaPagamentoEntity, passing both codigo
 * and descricao as the field list. TituloViewEdit uses it for the payment field.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Financeiro
{
    public class FormaPagamentoViewLookup : YodaViewLookup<FormaPagamentoEntity>
    {
        public FormaPagamentoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit = null) : base(a_context, a_lookup, a_textEdit, new[] { nameof(FormaPagamentoEntity.codigo), nameof(FormaPagamentoEntity.descricao)  })
        {
        }
    }
}
