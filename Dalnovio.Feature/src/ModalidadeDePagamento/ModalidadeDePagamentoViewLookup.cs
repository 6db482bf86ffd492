/*
 * Provides a searchable lookup of payment modalities for edit forms, giving the base lookup
 * descricao as its only field name.
 */
using Dalnovio.Framework.Yoda;
namespace Dalnovio.Feature.ModalidadeDePagamento
{
    public class ModalidadeDePagamentoViewLookup : YodaViewLookup<ModalidadeDePagamentoEntity>
    {
        public ModalidadeDePagamentoViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit) 
            :base 
            (a_context, a_lookup, a_textEdit, new string[] {"descricao" })
        {

        }

    }
}
