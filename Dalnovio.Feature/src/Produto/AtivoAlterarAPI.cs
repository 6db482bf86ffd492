/*
 * Carries the fields for api_objetoservicoalterar in the servicos group; it holds the same fields
 * as AtivoNovoAPI except itemdocumento_id, pessoafisica_id and id_contrato.
 */
using Dalnovio.API;
using System;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_objetoservicoalterar")]
    public class AtivoAlterarAPI : APIModel
    {
        public string objetoservico { get; set; }
        public string tipo_id { get; set; }
        public string grupoempresarial_id { get; set; }
        public string produto_id { get; set; }
        public string codigo { get; set; }
        public string numero_serie { get; set; }
        public decimal precocompra { get; set; }
        public string observacao { get; set; }
        public string objetoservicobase { get; set; }
        public string detentor_id { get; set; }
        /// <summary>
        /// Typed as SituacaoHistoricoAtivo, while the base asset models use SituacaoAtivo.
        /// </summary>
        public SituacaoHistoricoAtivo situacao { get; set; }
        public Guid? endereco_id { get; set; }
    }
}
