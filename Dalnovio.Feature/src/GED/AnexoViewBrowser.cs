/*
 * Browser screen captioned "Anexos". It opens a new AnexoViewEdit whatever entity is passed in.
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.GED
{
   public class AnexoViewBrowser : YodaViewBrowserEdit<AnexoEntity>
    {
        public override string GetCaption()
        {
            return "Anexos";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new AnexoViewEdit();
        }
    }
}
