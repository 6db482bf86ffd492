/*
 * Changes an Encerramento record keyed by the string documento, labeled "crm" /
 * "api_EncerramentoAlterar". It shares most properties with EncerramentoNovoAPI but lacks numero,
 * usuariocriador, pessoafisica and documento_origem.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_EncerramentoAlterar")]
    public class EncerramentoAlterarAPI : APIModel
    {

        public string documento { get; set; }

        public string id_operacao { get; set; }

        /// <summary>
        /// dataemissao and datadeentrega_retirada are non-nullable DateTime values, so when unset
        /// they hold DateTime.MinValue; datadonegocio alone can be null.
        /// </summary>
        public System.DateTime dataemissao { get; set; }

        public Nullable<System.DateTime> datadonegocio { get; set; }

        public string id_estabelecimento { get; set; }

        public string id_cliente { get; set; }

        public string id_contato { get; set; }

        public string estadofunil { get; set; }

        public string estadoprocessamento { get; set; }

        public string descricao { get; set; }

        public string uf { get; set; }

        public Periodo periodoentrega_retirada { get; set; }

        public System.DateTime datadeentrega_retirada { get; set; }

        public decimal valorderetirada { get; set; }

        public bool os_virtual { get; set; }

        public Nullable<System.Guid> id_contrato { get; set; }
    }
}
