/*
 * Carries the fields for api_objetoserviconovo in the servicos group: the asset fields shared with
 * AtivoAlterarAPI plus three optional links, itemdocumento_id, pessoafisica_id and id_contrato.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_objetoserviconovo")]
    public class AtivoNovoAPI : APIModel
    {
        public string objetoservico { get; set; }
        public string tipo_id { get; set; }
        public string grupoempresarial_id { get; set; }
        public string produto_id { get; set; }
        public string codigo { get; set; }
        public string numero_serie { get; set; }
        /// <summary>
        /// A non-nullable decimal, so an unset precocompra holds 0.
        /// </summary>
        public decimal precocompra { get; set; }
        public string observacao { get; set; }
        public string objetoservicobase { get; set; }
        public string detentor_id { get; set; }
        public SituacaoHistoricoAtivo situacao { get; set; }
        public Guid? endereco_id { get; set; }
        /// <summary>
        /// These Guid? links stay null when not set, while the identifiers above are plain strings.
        /// </summary>
        public Guid? itemdocumento_id { get; set; }
        public Guid? pessoafisica_id { get; set; }
        public Guid? id_contrato { get; set; }
    }
}
