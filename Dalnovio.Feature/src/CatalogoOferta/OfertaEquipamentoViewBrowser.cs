/*
 * An editable browser of offers, captioned Oferta, that opens a new OfertaEquipamentoViewEdit on
 * every call and ignores the entity passed in.
 */
using Dalnovio.Framework.Yoda;
using DevExpress.XtraGrid.Columns;

namespace Dalnovio.Feature.CatalogoOferta
{
    public class OfertaEquipamentoViewBrowser : YodaViewBrowserEdit<OfertaEntity>
    {
        public override string GetCaption()
        {
            return "Oferta";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new OfertaEquipamentoViewEdit();
        }
    }
}
