/*
 * Request model for api_devolucoesantecipadanovo; unlike the alter model, even id is nullable. It
 * carries created_ stamps instead of updated_ ones and adds the optional id_ordemservico_retirada.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_devolucoesantecipadanovo")]
    public class DevolucoesAntecipadasNovoAPI : APIModel
    {
        public Guid? id { get; set; }
        public TipoTratamentoCobranca? tratamento { get; set; }
        public double? valor { get; set; }
        public string comentario { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
        public Guid? id_ordemservico_retirada { get; set; }
    }
}
