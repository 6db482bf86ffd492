/*
 * Carries the fields for api_AtivoHistoricoOfertaalterar in the servicos group, the same as
 * AtivoHistoricoOfertaNovoAPI.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_AtivoHistoricoOfertaalterar")]
    public class AtivoHistoricoOfertaAlterarAPI : APIModel
    {
        public string ativohistoricooferta { get; set; }
        public string id_objetoservico { get; set; }
        public string id_oferta { get; set; }
        public bool ativa { get; set; }
        /// <summary>
        /// Non-nullable, so an unset data holds DateTime.MinValue.
        /// </summary>
        public DateTime data { get; set; }
    }
}
