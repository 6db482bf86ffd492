/*
 * Model for api_servicotecnicoalterar in servicos. It carries the editable fields of a servico
 * tecnico, and servicotecnico selects which record the call applies to.
 */
using System;
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [API("servicos", "api_servicotecnicoalterar")]
    public class ServicoTecnicoAlterarAPI : APIModel
    {
        public string servicotecnico { get; set; }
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
