/*
 * Request model for api_contrato_numero_externo_alterar_API, pairing a contract id with an
 * external number string.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_contrato_numero_externo_alterar_API")]
    public class ContratoNumeroExternoAlterarAPI : APIModel
    {
        public Guid contrato { get; set; }
        public string numero_externo { get; set; }
    }
}
