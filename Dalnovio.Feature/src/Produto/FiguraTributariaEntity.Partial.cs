namespace Dalnovio.Feature.Produto
{
    public partial class FiguraTributariaEntity
    {
    }
}
