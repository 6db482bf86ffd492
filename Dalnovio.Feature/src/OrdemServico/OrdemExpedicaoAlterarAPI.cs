/*
 * Model tagged "servicos", "api_ordemexpedicaoalterar" that carries the record key, a numeric
 * situation, the negocio identifier, the delivery date and a Periodo value.
 */
using Dalnovio.API;
using Dalnovio.Feature.Negocio;
using System;

namespace Dalnovio.Feature.OrdemServico
{
    [Dalnovio.API.API("servicos", "api_ordemexpedicaoalterar")]
    public class OrdemExpedicaoAlterarAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Código único do registro.
        /// </summary>
        public string ordemexpedicao { get; set; }

        public int situacao { get; set; }

        public string negocio_id { get; set; }

        public DateTime datadeentrega { get; set; }

        public Periodo periodoentrega { get; set; }

    }
}
