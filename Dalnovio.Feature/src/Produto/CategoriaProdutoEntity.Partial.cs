/*
 * Converts a product category into create, update and delete requests. Create and update send
 * identical fields.
 */
namespace Dalnovio.Feature.Produto
{
    public partial class CategoriaProdutoEntity
    {
        /// <summary>
        /// Both duplication flags are always sent as true, whatever the entity holds.
        /// completarcodigoproduto is sent under the name complementarcodigoproduto, and a null
        /// categoriasuperior becomes empty text. locacao is not sent.
        /// </summary>
        public CategoriaProdutoNovoAPI ParserToCategoriaProdutoNovoAPI()
        {
            var result = new CategoriaProdutoNovoAPI()
            {
                id = this.categoriadeproduto.ToString(),
                codigo = this.codigo,
                descricao = this.descricao,
                categoriasuperior = this.categoriasuperior.ToString(),
                duplicarparacatalogodeoferta = true,
                duplicarparacategoriadeativo = true,
                complementarcodigoproduto = this.completarcodigoproduto,
                sigla = this.sigla
            };

            return result;
        }
        public CategoriaProdutoAlterarAPI ParserToCategoriaProdutoAlterarAPI()
        {
            var result = new CategoriaProdutoAlterarAPI()
            {
                id = this.categoriadeproduto.ToString(),
                codigo = this.codigo,
                descricao = this.descricao,
                categoriasuperior = this.categoriasuperior.ToString(),
                duplicarparacatalogodeoferta = true,
                duplicarparacategoriadeativo = true,
                complementarcodigoproduto = this.completarcodigoproduto,
                sigla = this.sigla
            };

            return result;
        }
        /// <summary>
        /// Deletion sends only the category key as text.
        /// </summary>
        public CategoriaProdutoExcluirAPI ParserToCategoriaProdutoExcluirAPI()
        {
            var result = new CategoriaProdutoExcluirAPI()
            {
                id = this.categoriadeproduto.ToString()
            };

            return result;
        }
    }
}
