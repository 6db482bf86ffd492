/*
 * Model for api_servicotecniconovo. Its fields match ServicoTecnicoAlterarAPI, except that the
 * first field is named idservicotecnico instead of servicotecnico.
 */
using System;
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [API("servicos", "api_servicotecniconovo")]
    public class ServicoTecnicoNovoAPI : APIModel
    {
        public string idservicotecnico { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public decimal valor { get; set; }
        public string tiposervico { get; set; }
        public bool padrao_proposta { get; set; }
        public string servicovinculado { get; set; }
        /// <summary>
        /// Nullable, so grupoempresarial may be left unset.
        /// </summary>
        public Guid? grupoempresarial { get; set; }
    }
}
