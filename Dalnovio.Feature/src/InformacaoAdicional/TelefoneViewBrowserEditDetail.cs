/*
 * Shows phone numbers as a detail grid captioned "Telefones", edits each one in a
 * TelefoneViewEdit, and sends deletes to a new TelefoneController.
 */
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.InformacaoAdicional
{
    public class TelefoneViewBrowserEditDetail : Dalnovio.Framework.Yoda.YodaViewBrowserEditDetail<TelefoneEntity>
    {

        public override string GetCaption()
        {
            return "Telefones";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            if (this.ViewEdit == null)
            {
                return new TelefoneViewEdit();
            }
            else return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // This runs after the base actions. Because of the as cast, a row that is not a
            // TelefoneEntity reaches Delete as null.
            base.RegisterRequestEvent(x => new TelefoneController().Delete(x as TelefoneEntity), Framework.Yoda.YodaViewAutoSaveRule.Delete);
        }
    }

}
