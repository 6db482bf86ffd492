using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    /// <summary>
    /// Record bound to "public" and "api_insere_fatura_avaria_locacoes". Every ID is a non-nullable
    /// Guid and defaults to Guid.Empty.
    /// </summary>
    [Dalnovio.API.API("public", "api_insere_fatura_avaria_locacoes")]
    public class OrdemServicoFaturaAvariaAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// ID da gestão de avaria que originou a O.S de faturamento.
        /// </summary>
        public System.Guid gestao_avaria { get; set; }

        /// <summary>
        /// ID do Contrato em que ocorreu a avaria.
        /// </summary>
        public System.Guid contrato { get; set; }

        /// <summary>
        /// ID do Objeto de Serviço Base ao qual o serviço ta sendo faturado.
        /// </summary>
        public System.Guid objetoservicobase { get; set; }

        /// <summary>
        /// ID Da Ordem de Serviço para efetuar o faturamento.
        /// </summary>
        public System.Guid ordemservico_retirada { get; set; }
    }
}
