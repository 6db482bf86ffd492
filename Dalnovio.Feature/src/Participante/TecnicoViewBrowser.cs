/*
 * Read-only list of TecnicoEntity records captioned "Técnico".
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Participante
{
    public class TecnicoViewBrowser : YodaViewBrowserReadOnly<TecnicoEntity>
    {
        public override string GetCaption()
        {
            return "Técnico";
        }
    }
}
