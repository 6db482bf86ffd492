using Dalnovio.API;

namespace Dalnovio.Feature.OperacaoOrdemServico
{
    /// <summary>
    /// Creates a service-order operation; an empty code is numbered by the database.
    /// </summary>
    [API("servicos", "api_operacaoordemserviconovo")]
    public class OperacaoOrdemServicoNovoAPI : APIModel
    {
        public string operacaoordemservico { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string tipoordemservico { get; set; }
    }
}
