/*
 * Model tagged "servicos", "api_ordemservico_ra" that carries the same properties as the new
 * service order model up to troca_manutencao, but not gera_avaria or estabelecimentosolicitante.
 */
using Dalnovio.API;
using Dalnovio.Feature.InformacaoAdicional;
using Dalnovio.Feature.Negocio;
using System;

namespace Dalnovio.Feature.OrdemServico
{

    [Dalnovio.API.API("servicos", "api_ordemservico_ra")]
    public class OrdemServicoRaAPI : Dalnovio.API.APIModel
    {
        public string ordemservico { get; set; }

        public System.DateTime data { get; set; }

        public int situacao { get; set; }

        public string id_tipo { get; set; }

        public int origem { get; set; }

        public string id_estabelecimento { get; set; }

        public string id_cliente { get; set; }

        public string observacao { get; set; }

        public string id_negocio { get; set; }

        public string id_operacao { get; set; }

        public EnderecoAPI endereco { get; set; }

        public bool os_retirada { get; set; }

        public string contrato_id { get; set; }

        public string os_categoria { get; set; }

        public Periodo periodo { get; set; }

        /// <summary>
        /// ordemservicovinculada is a string key; like the other string identifiers, it stays null
        /// when unset.
        /// </summary>
        public string ordemservicovinculada { get; set; }

        public decimal frete { get; set; }

        /// <summary>
        /// inicio_fim_cobranca is non-nullable, so it holds DateTime.MinValue when unset.
        /// </summary>
        public System.DateTime inicio_fim_cobranca { get; set; }

        public bool endereco_confirmado { get; set; }

        public bool os_virtual { get; set; }
        public bool troca_manutencao { get; set; }

    }
}
