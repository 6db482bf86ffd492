/*
 * Carries the fields for api_AtivoHistoricoOfertaComponentenovo in the servicos group, the same
 * fields as the alter model.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_AtivoHistoricoOfertaComponentenovo")]
    public class AtivoHistoricoOfertaComponenteNovoAPI : APIModel
    {
        public string ativohistoricoofertacomponente { get; set; }
        public string id_objetoservicohistoricooferta { get; set; }
        public string id_componente { get; set; }
        /// <summary>
        /// A decimal, so fractional quantities keep exact decimal digits.
        /// </summary>
        public decimal quantidade { get; set; }
        public bool ativa { get; set; }
        /// <summary>
        /// Non-nullable, so an unset data holds DateTime.MinValue.
        /// </summary>
        public DateTime data { get; set; }
        public string id_ativo { get; set; }
        public string id_ativo_versoes { get; set; }
    }
}
