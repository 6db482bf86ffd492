using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// View-Lookup que exibe categorias de produto, onde o campo análitico é verdadeiro, código e descrição e traz CategoriaProdutoAnaliticoEntity
    /// </summary>
    public class CategoriaProdutoAnaliticoViewLookup : YodaViewLookup<CategoriaProdutoAnaliticoEntity>
    {
        /// <summary>
        /// Both columns come from CategoriaProdutoAnaliticoEntity, which per its summary holds only
        /// the analytic categories.
        /// </summary>
        public CategoriaProdutoAnaliticoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup,
            TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { CategoriaProdutoAnaliticoEntity.Field.Codigo.GetEnumDescription(),
                CategoriaProdutoAnaliticoEntity.Field.Descricao.GetEnumDescription()})
        {
        }
    }
}
