using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe locais de estoque, código e nome do estoque e do estabelecimento e traz GrupoDeEstoqueLocalEstoqueEntity
    /// </summary>
    public class GrupoDeEstoqueLocalEstoqueViewLookup: YodaViewLookup<GrupoDeEstoqueLocalEstoqueEntity>
    {
        /// <summary>
        /// Four search columns: stock code and name, then establishment code and name.
        /// </summary>
        public GrupoDeEstoqueLocalEstoqueViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup,
            TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] {
                GrupoDeEstoqueLocalEstoqueEntity.Field.CodigoEstoque.GetEnumDescription(),
                GrupoDeEstoqueLocalEstoqueEntity.Field.NomeEstoque.GetEnumDescription(),
                GrupoDeEstoqueLocalEstoqueEntity.Field.CodigoEstabelecimento.GetEnumDescription(),
                GrupoDeEstoqueLocalEstoqueEntity.Field.NomeEstabelecimento.GetEnumDescription(),
        })
        {
        }
    }
}
