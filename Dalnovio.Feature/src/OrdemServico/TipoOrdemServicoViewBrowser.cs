/*
 * Read-only list of TipoOrdemServicoEntity records that only sets its caption.
 */
using Dalnovio.Feature.OperacaoOrdemServico;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemServico
{
    public class TipoOrdemServicoViewBrowser : YodaViewBrowserReadOnly<TipoOrdemServicoEntity>
    {
        public override string GetCaption()
        {
            return "Tipo de Ordem de Serviço";
        }

    }
}
