/*
 * Carries only the contrato Guid for "locacoes" / "api_atualiza_dados_negocio_contrato".
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_atualiza_dados_negocio_contrato")]
    public class NegocioAtualizaDadosNegocioContratoAPI : APIModel
    {

        public System.Guid contrato { get; set; }
    }
}
