/*
 * Configures the standalone attribute browser with a fixed caption and an edit-view factory.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Attribute browser that sets the caption and edits through AtributoViewEdit.
    /// </summary>
    public class AtributoViewBrowser : YodaViewBrowserEdit<AtributoEntity>
    {
        public override string GetCaption()
        {
            return "Atributo";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // EscolheProduto is set to true here, while the attribute detail grid leaves it at its
            // default.
            return new AtributoViewEdit { EscolheProduto = true };
        }
    }
}
