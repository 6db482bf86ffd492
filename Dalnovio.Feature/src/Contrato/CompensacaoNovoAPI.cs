/*
 * Request model for api_compensacaonovo with the same five fields as CompensacaoExcluirAPI;
 * quantidade is a double, so fractional quantities fit.
 */
using Dalnovio.API;

using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_compensacaonovo")]
    public class CompensacaoNovoAPI : APIModel
    {
        public Guid compensacaopeca { get; set; }
        public Guid produtocompensado { get; set; }
        public Guid produtocompensador { get; set; }
        public Guid documentoretorno_id { get; set; }
        public double quantidade { get; set; }
    }
}
