/*
 * Overrides two hooks of the generic detail grid: one returns the fixed caption, the other builds
 * the edit view for a row.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Detail grid of offers in an equipment's history, edited through
    /// AtivoHistoricoOfertaViewEdit.
    /// </summary>
    public class AtivoHistoricoOfertaViewBrowserEditDetail : YodaViewBrowserEditDetail<AtivoHistoricoOfertaEntity>
    {
        public override string GetCaption()
        {
            return "Ofertas";
        }        

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // A new edit view is built on every call, and a_entity is not passed to it.
            return new AtivoHistoricoOfertaViewEdit();
        }
    }
}
