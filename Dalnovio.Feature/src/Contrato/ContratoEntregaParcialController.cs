/*
 * Declares the Yoda controller that serves ContratoEntregaParcialEntity records, with no extra
 * behaviour.
 */
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    public class ContratoEntregaParcialController : YodaController<ContratoEntregaParcialEntity>
    {

        public ContratoEntregaParcialController()
        {
        }
    }
}
