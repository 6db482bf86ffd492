/*
 * Minimal browse screen for OfertaEntity records that opens OfertaEquipamentoViewEdit for editing
 * and leaves everything else to YodaViewBrowserEdit.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class OfertaEquipamentoViewBrowser : YodaViewBrowserEdit<OfertaEntity>
    {
        public override string GetCaption()
        {
            return "Oferta";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new Negocio.OfertaEquipamentoViewEdit();
        }
    }
}
