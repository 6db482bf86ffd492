/*
 * A detail grid of parts swapped on a product return, edited through
 * RetornoProdutoTrocaPecaViewEdit. Rows are deleted through RetornoProdutoTrocaPecaController
 * under the auto-save delete rule.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class RetornoProdutoTrocaPecaViewBrowserDetail : YodaViewBrowserEditDetail<RetornoProdutoTrocaPecaEntity>
    {
        public override string GetCaption()
        {

            return "Peças Trocadas";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new RetornoProdutoTrocaPecaViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            // A single controller instance is created per registration, and the delete action
            // captures it.
            var Controller = new RetornoProdutoTrocaPecaController();
            RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                var result = Controller.Delete(a_sender as RetornoProdutoTrocaPecaEntity);
                return result;

            }), YodaViewAutoSaveRule.Delete);
        }
    }
}
