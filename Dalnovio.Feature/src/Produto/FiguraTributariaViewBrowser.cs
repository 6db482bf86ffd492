/*
 * Read-only list of FiguraTributariaEntity records, captioned Figura Tributária, with no other
 * changes.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    public class FiguraTributariaViewBrowser : YodaViewBrowserReadOnly<FiguraTributariaEntity>
    {
        public override string GetCaption()
        {
            return "Figura Tributária";
        }
    }
}
