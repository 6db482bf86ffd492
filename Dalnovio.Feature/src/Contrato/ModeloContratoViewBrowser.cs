/*
 * A read-only browser of contract models, shown under the caption "Modelo de Contrato".
 */
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class ModeloContratoViewBrowser : YodaViewBrowserReadOnly<ModeloContratoEntity>
    {
        public override string GetCaption()
        {
            return "Modelo de Contrato";
        }
    }
}
