using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe produtos, código e especificação, e traz ProdutoEntity
    /// </summary>
    public class ProdutoViewLookup: YodaViewLookup<ProdutoEntity>
    {
        /// <summary>
        /// Searches code and specification.
        /// </summary>
        public ProdutoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { ProdutoEntity.Field.Codigo.GetEnumDescription(),
                ProdutoEntity.Field.Especificacao.GetEnumDescription() })
        {
            
        }
    }
}
