/*
 * Shows service-code entities in a read-only browser grid captioned "Código Serviço".
 */
using Dalnovio.Framework.Yoda;
using System.Linq.Expressions;

namespace Dalnovio.Feature.CodigoServico
{
    public class CodigoServicoViewBrowser : YodaViewBrowserReadOnly<CodigoServicoEntity>
    {
        public override string GetCaption()
        {
            return "Código Serviço";
        }
    }
}
