/*
 * Model tagged "servicos", "api_desfazerbaixaordemservico" that carries only the service order
 * Guid; an unset value stays Guid.Empty.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_desfazerbaixaordemservico")]
    public class OrdemServicoDesfazerBaixaAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public System.Guid id_ordemservico { get; set; }

    }
}
