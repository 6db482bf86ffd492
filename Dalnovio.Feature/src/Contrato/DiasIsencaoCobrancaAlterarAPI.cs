/*
 * Request model for api_diasisencaoalterar holding a contract id and two whole-day counts, the
 * same shape as DiasIsencaoCobrancaNovoAPI.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_diasisencaoalterar")]
    public class DiasIsencaoCobrancaAlterarAPI : APIModel
    {
        public Guid contrato_id { get; set; }
        public int dias_envio { get; set; }
        public int dias_retorno { get; set; }
    }
}
