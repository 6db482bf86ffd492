/*
 * A lookup editor for financial classifications that pairs a SearchLookUpEdit with a TextEdit and
 * passes codigo and descricao to the base lookup as its field names.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.ClassificacaoFinanceira
{
	/// <summary>
	/// Componente LookupEdit para a entidade ClassificacaoFinanceira
	/// </summary>
	public class ClassificacaoFinanceiraViewLookup : YodaViewLookup<ClassificacaoFinanceiraEntity>
    {
        public ClassificacaoFinanceiraViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" })
        {
        }
    }
}
