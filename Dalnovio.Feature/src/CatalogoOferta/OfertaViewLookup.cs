/*
 * Plain lookup over offers by code and description, with no constraints added beyond the base
 * class.
 */
namespace Dalnovio.Feature.CatalogoOferta
{
    public class OfertaViewLookup : Dalnovio.Framework.Yoda.YodaViewLookup<OfertaEntity>
    {
        public OfertaViewLookup(Dalnovio.Framework.Yoda.IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit,
            new string[] { "codigo", "descricao" }, null)
        {
        }
    }
}
