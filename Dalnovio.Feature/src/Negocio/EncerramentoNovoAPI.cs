/*
 * Describes a new Encerramento record, labeled "crm" / "api_EncerramentoNovo". Beyond what
 * EncerramentoAlterarAPI holds, it adds numero, usuariocriador, pessoafisica and documento_origem.
 * All of its members are plain auto-properties with no initial values set.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_EncerramentoNovo")]
    public class EncerramentoNovoAPI : APIModel
    {
        public string documento { get; set; }

        public string id_operacao { get; set; }

        public string numero { get; set; }

        public System.DateTime dataemissao { get; set; }

        public System.Nullable<System.DateTime> datadonegocio { get; set; }

        public string id_estabelecimento { get; set; }

        public string id_cliente { get; set; }

        public string id_contato { get; set; }

        public string estadofunil { get; set; }

        public string estadoprocessamento { get; set; }

        public string descricao { get; set; }

        public string uf { get; set; }

        public string usuariocriador { get; set; }

        public Periodo periodoentrega_retirada { get; set; }

        public System.DateTime datadeentrega_retirada { get; set; }

        public string pessoafisica { get; set; }

        public decimal valorderetirada { get; set; }

        /// <summary>
        /// As a nullable Guid, this can stay unset as null, unlike documento, which is a string
        /// key.
        /// </summary>
        public Nullable<System.Guid> documento_origem { get; set; }

        public bool os_virtual { get; set; }

        public Nullable<System.Guid> id_contrato { get; set; }
    }
}
