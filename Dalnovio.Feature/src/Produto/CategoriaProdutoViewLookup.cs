using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe categorias de produto, código e descrição e traz CategoriaProdutoEntity
    /// </summary>
    public class CategoriaProdutoViewLookup: YodaViewLookup<CategoriaProdutoEntity>
    {
        /// <summary>
        /// Searches code and description with no extra filter.
        /// </summary>
        public CategoriaProdutoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[]{ CategoriaProdutoEntity.Field.Codigo.GetEnumDescription(),
                CategoriaProdutoEntity.Field.Descricao.GetEnumDescription() })
        {
            
        }
    }
}
