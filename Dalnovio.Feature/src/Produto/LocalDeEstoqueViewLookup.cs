using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe local de estoque, código e nome e traz LocalDeEstoqueEntity
    /// </summary>
    public class LocalDeEstoqueViewLookup: YodaViewLookup<LocalDeEstoqueEntity>
    {
        /// <summary>
        /// Searches code and name.
        /// </summary>
        public LocalDeEstoqueViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup,
            TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[]{ LocalDeEstoqueEntity.Field.Codigo.GetEnumDescription(),
                LocalDeEstoqueEntity.Field.Nome.GetEnumDescription() })
        {
        }
    }
}
