/*
 * Read-only browser for SaldoProdutoEntity records, captioned "Saldo Disponível". Its constraint
 * override only defers to the base class.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;

    public class SaldoViewBrowserEditDetail : YodaViewBrowserReadOnly<SaldoProdutoEntity>
    {
        public override string GetCaption() => "Saldo Disponível";

        public override void RegisterConstraints(SaldoProdutoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
        }
    }
}
