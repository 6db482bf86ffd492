using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// Processa a requisição para excluir um arquivo do contrato.
    /// </summary>
    [APIAttribute("locacoes", "api_arquivocontratoexcluir")]
    public class ArquivoContratoExcluirAPI : APIModel
    {
        /// <summary>
        /// Request to delete a contract file; it sends only the contract id.
        /// </summary>
        public Guid contrato_id { get; set; }
    }
}
