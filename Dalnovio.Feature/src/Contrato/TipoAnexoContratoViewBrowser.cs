/*
 * An editable grid of contract attachment types that opens TipoAnexoContratoViewEdit and keeps the
 * base save requests.
 */
namespace Dalnovio.Feature.Contrato
{
    using Dalnovio.API;
    using Dalnovio.Common.Utils;
    using Dalnovio.Framework.Yoda;
    
    public class TipoAnexoContratoViewBrowser : YodaViewBrowserEdit<TipoAnexoContratoEntity>
    {
        public override string GetCaption()
        {
            return "Tipo anexo contrato";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Returns a new form on each call and does not pass the entity to it.
            return new TipoAnexoContratoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
        }
    }
}
