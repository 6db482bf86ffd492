/*
 * Provides a searchable lookup of stock operations for edit forms, giving the base lookup both
 * codigo and descricao as its field names.
 */
using Dalnovio.Framework.Yoda;
namespace Dalnovio.Feature.NotaEletronica
{
    public class OperacaoNotaEletronicaViewLookup : YodaViewLookup<OperacaoNotaEletronicaEntity>
    {
        public OperacaoNotaEletronicaViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit) 
            :base 
            (a_context, a_lookup, a_textEdit, new string[] {"codigo", "descricao" })
        {

        }

    }
}
