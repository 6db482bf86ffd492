/*
 * Detail grid of a contract's shipping documents that edits through DocumentoEnvioViewEdit. The
 * only request action it registers is the delete.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class DocumentoEnvioViewEditBrowserDetail : YodaViewBrowserEditDetail<DocumentoEnvioEntity>
    {
        public override string GetCaption()
        {
            return "Docs. de Envio";
        }
        
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new DocumentoEnvioViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            // One controller is created when the actions are registered and captured by the
            // lambda, so every delete from this grid reuses it.
            DocumentoEnvioController Controller = new DocumentoEnvioController();
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) => {
                APIResultSet Result = Controller.Delete(a_sender as DocumentoEnvioEntity);
                return Result;
            }), YodaViewAutoSaveRule.Delete);
        }
    }
}
