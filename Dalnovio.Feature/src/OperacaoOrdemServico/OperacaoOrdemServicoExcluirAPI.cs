using Dalnovio.API;

namespace Dalnovio.Feature.OperacaoOrdemServico
{
    /// <summary>
    /// Deletes the service-order operation named by its identifier.
    /// </summary>
    [API("servicos", "api_operacaoordemservicoexcluir")]
    public class OperacaoOrdemServicoExcluirAPI : APIModel
    {
        public string operacaoordemservico { get; set; }
    }
}
