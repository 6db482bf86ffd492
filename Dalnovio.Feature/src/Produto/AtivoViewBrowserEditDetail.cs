/*
 * Configures an equipment detail list under a rental caption, using the same edit view as the main
 * equipment browser.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Feature.Configuracoes;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Detail list of equipment captioned as rentals, edited through AtivoViewEdit.
    /// </summary>
    public class AtivoViewBrowserEditDetail : YodaViewBrowserEditDetail<AtivoEntity>
    {
        public override string GetCaption()
        {
            return "Locações";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Same parameterless construction as AtivoViewBrowser, so both lists open equipment
            // the same way.
            return new AtivoViewEdit();
        }
    }
}
