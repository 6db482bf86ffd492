/*
 * Provides a searchable lookup of service order operations for edit forms, giving the base lookup
 * codigo and descricao as its field names.
 */
using Dalnovio.Framework.Yoda;
namespace Dalnovio.Feature.OperacaoOrdemServico
{
    public class OperacaoOrdemServicoViewLookup : YodaViewLookup<OperacaoOrdemServicoEntity>
    {
        public OperacaoOrdemServicoViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit) 
            :base 
            (a_context, a_lookup, a_textEdit, new string[] {"codigo", "descricao" })
        {

        }

    }
}
