using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe unidades de produtos, código e descrição e traz UnidadeEntity
    /// </summary>
    public class UnidadeViewLookup: YodaViewLookup<UnidadeEntity>
    {
        /// <summary>
        /// Searches code and description.
        /// </summary>
        public UnidadeViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { UnidadeEntity.Field.Codigo.GetEnumDescription(),
                UnidadeEntity.Field.Descricao.GetEnumDescription()})
        {
            
        }
    }
}
