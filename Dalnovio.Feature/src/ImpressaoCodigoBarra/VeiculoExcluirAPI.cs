using Dalnovio.API;
using System;
namespace Dalnovio.Feature.ImpressaoCodigoBarra
{
    /// <summary>
    /// Realiza a exclusão de um veículo
    /// </summary>
    [APIAttribute("estoque", "api_veiculoexcluir")]
    public class VeiculoExcluirAPI : APIModel
    {
        /// <summary>
        /// Identificador único do veículo
        /// </summary>
        public Guid veiculo { get; set; }
    }
}
