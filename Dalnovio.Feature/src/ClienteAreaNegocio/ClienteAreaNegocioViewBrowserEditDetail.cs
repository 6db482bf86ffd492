/*
 * Lists a client's business-area links in a browse-and-edit detail grid captioned "Tipos de
 * Negócios", opening ClienteAreaNegocioViewEdit for edits and sending deletions through
 * ClienteAreaNegocioController.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.ClienteAreaNegocio
{
    public class ClienteAreaNegocioViewBrowserEditDetail : YodaViewBrowserEditDetail<ClienteAreaNegocioEntity>
    {
        public override string GetCaption()
        {
            return "Tipos de Negócios";
        }

        /// <summary>
        /// When ViewEdit is null, a new edit view is built on every call and is not stored; the
        /// entity argument is not used.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            if (this.ViewEdit == null)
            {
                return new ClienteAreaNegocioViewEdit();
            }
            else
            {
                return this.ViewEdit;
            }
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // The delete action is added after the base actions; the sender is cast with as, so a
            // sender of another type reaches Delete as null.
            this.RegisterRequestEvent(a_sender => new ClienteAreaNegocioController().Delete(a_sender as ClienteAreaNegocioEntity), YodaViewAutoSaveRule.Delete);
        }
    }
}
