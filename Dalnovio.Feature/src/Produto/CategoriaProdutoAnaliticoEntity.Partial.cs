namespace Dalnovio.Feature.Produto
{
    public partial class CategoriaProdutoAnaliticoEntity
    {
    }
}
