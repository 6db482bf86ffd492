/*
 * Request model for api_diasisencaonovo; its day counts are plain ints, so unset counts are 0.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_diasisencaonovo")]
    public class DiasIsencaoCobrancaNovoAPI : APIModel
    {
        public Guid contrato_id { get; set; }
        public int dias_envio { get; set; }
        public int dias_retorno { get; set; }
    }
}
