/*
 * Model tagged "estoque", "api_gerar_ra_porOS" that carries a nullable document Guid, an integer
 * origin, the user Guid, a service-object key as a string and a reagendado flag.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("estoque", "api_gerar_ra_porOS")]
    public class OrdemExpedicaoNovoByOSAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public Guid? documento { get; set; }

        public int origem { get; set; }

        public Guid usuario { get; set; }

        public string ordemservicoobjetoservico { get; set; }

        public bool reagendado { get; set; }

    }
}
