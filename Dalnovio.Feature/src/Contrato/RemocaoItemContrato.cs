/*
 * Request model for api_remocaoitemcontratoapi naming a contract item, its item_faturamento and
 * its contract, plus a free-text reason in motivo.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_remocaoitemcontratoapi")]
    public class RemocaoItemContrato : APIModel
    {
        public Guid item { get; set; }
        public Guid item_faturamento { get; set; }
        public Guid contrato { get; set; }
        public string motivo { get; set; }
    }
}
