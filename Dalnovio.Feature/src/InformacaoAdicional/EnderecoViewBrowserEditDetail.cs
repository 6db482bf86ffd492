/*
 * Shows addresses as a detail grid captioned "Endereços", edits each one in an EnderecoViewEdit,
 * and sends deletes to a new EnderecoController.
 */
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.InformacaoAdicional
{
    public class EnderecoViewBrowserEditDetail : Dalnovio.Framework.Yoda.YodaViewBrowserEditDetail<EnderecoEntity>
    {

        public override string GetCaption()
        {
            return "Endereços";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // The EnderecoViewEdit created here is not kept, so every call made while ViewEdit is
            // null returns a different instance.
            if (this.ViewEdit == null)
            {
                return new EnderecoViewEdit();
            }
            else return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            base.RegisterRequestEvent(x => new EnderecoController().Delete(x as EnderecoEntity), Framework.Yoda.YodaViewAutoSaveRule.Delete);
        }

    }

}
