/*
 * Detail browser for ProdutoEnderecoEntity records under "Locais de Estoque". It edits through
 * ProdutoEnderecoViewEdit and sends deletions to ProdutoEnderecoController.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;

    public class ProdutoEnderecoViewBrowserEditDetail : YodaViewBrowserEditDetail<ProdutoEnderecoEntity>
    {
        public override string GetCaption() => "Locais de Estoque";


        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => new ProdutoEnderecoViewEdit();

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // The sender is cast with as, so a sender that is not a ProdutoEnderecoEntity reaches
            // Delete as null.
            this.RegisterRequestEvent(sender => new ProdutoEnderecoController().Delete(sender as ProdutoEnderecoEntity), YodaViewAutoSaveRule.Delete);
        }
    }
}
