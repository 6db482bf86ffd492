using Dalnovio.API;

namespace Dalnovio.Feature.OperacaoOrdemServico
{
    /// <summary>
    /// Changes the code, description and type of a service-order operation.
    /// </summary>
    [API("servicos", "api_operacaoordemservicoalterar")]
    public class OperacaoOrdemServicoAlterarAPI : APIModel
    {
        public string operacaoordemservico { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string tipoordemservico { get; set; }
    }
}
