/*
 * Request model for api_devolucoesantecipadasalterar in which only id is required; every other
 * field is nullable, so any value a request leaves out stays null.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_devolucoesantecipadasalterar")]
    public class DevolucoesAntecipadasAlterarAPI : APIModel
    {
        public Guid id { get; set; }
        public TipoTratamentoCobranca? tratamento { get; set; }
        public double? valor { get; set; }
        public DateTime? data_pagamento { get; set; }
        public string comentario { get; set; }
        public string updated_by { get; set; }
        public DateTime? updated_at { get; set; }
    }
}
