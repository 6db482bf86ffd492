/*
 * Shows contacts as a detail grid captioned "Contatos", edits each one in a ContatoViewEdit, and
 * sends deletes to a new ContatoController.
 */
using DevExpress.XtraGrid.Views.Grid;
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.InformacaoAdicional
{
    public class ContatoViewBrowserEditDetail : Dalnovio.Framework.Yoda.YodaViewBrowserEditDetail<ContatoEntity>
    {

        public override string GetCaption()
        {
            return "Contatos";
        }

        /// <summary>
        /// A ContatoViewEdit made here is not stored, so each call made while ViewEdit is null
        /// builds another one.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            if (this.ViewEdit == null)
            {
                return new ContatoViewEdit();
            }
            else return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            base.RegisterRequestEvent(x => new ContatoController().Delete(x as ContatoEntity), Framework.Yoda.YodaViewAutoSaveRule.Delete);
        }
    }

}
