using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Attribute browser that keeps the base behaviour and only sets the caption.
    /// </summary>
    public class AtributoViewBrowser : YodaViewBrowserEdit<AtributoEntity>
    {
        public override string GetCaption()
        {
            return "Atributo";
        }
    }
}
