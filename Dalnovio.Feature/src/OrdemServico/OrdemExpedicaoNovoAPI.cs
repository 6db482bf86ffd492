/*
 * Model tagged "servicos", "api_ordemexpedicaonovo" that carries the five fields of the update
 * model plus a delivery note and string keys for service order, component, product and service
 * object.
 */
using Dalnovio.API;
using Dalnovio.Feature.Negocio;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_ordemexpedicaonovo")]
    public class OrdemExpedicaoNovoAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string ordemexpedicao { get; set; }

        /// <summary>
        /// situacao is a bare int, not an enum, so this model accepts any integer value.
        /// </summary>
        public int situacao { get; set; }

        public string negocio_id { get; set; }

        public DateTime datadeentrega { get; set; }

        public Periodo periodoentrega { get; set; }

        public string observacaodeentrega { get; set; }

        public string ordemservico { get; set; }

        public string componente_id { get; set; }

        public string produto_id { get; set; }

        public string objetoservicobase_id { get; set; }

        public string ordemservicoobjetoservico { get; set; }

    }
}
