/*
 * Detail grid of per-product delivery prices. It reuses the browser's existing ViewEdit when one
 * is set and otherwise creates a TabelaPrecoDeEntregaItemProdutoViewEdit. Row deletes go through a
 * new TabelaPrecoDeEntregaItemProdutoController.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;

using Dalnovio.API;
using Dalnovio.Feature.Configuracoes;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoDeEntregaItemProdutoViewBrowerEditDetail : YodaViewBrowserEditDetail<TabelaPrecoDeEntregaItemProdutoEntity>
    {
        public override string GetCaption()
        {
            return "Por Produto";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Reusing ViewEdit avoids building a fresh edit form for each request once one exists.
            if(this.ViewEdit == null)
                return new TabelaPrecoDeEntregaItemProdutoViewEdit();
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            // The sender is cast with as, so any other type would reach Delete as null.
            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => new TabelaPrecoDeEntregaItemProdutoController().Delete((a_sender as TabelaPrecoDeEntregaItemProdutoEntity)))
                                  , YodaViewAutoSaveRule.Delete);
        }
    }
}
