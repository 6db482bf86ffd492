/*
 * Carries the fields for api_objetoservicobasealterar in the servicos group. It differs from
 * BaseAtivoNovoAPI in typing its atributos list as AtivoAtributoAlterarAPI and in having no
 * id_conjunto_anexo.
 */
using Dalnovio.API;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_objetoservicobasealterar")]
    public class BaseAtivoAlterarAPI : APIModel
    {
        public string objetoservicobase { get; set; }
        public string tipo_id { get; set; }
        public string grupoempresarial_id { get; set; }
        public string produto_id { get; set; }
        public string codigo { get; set; }
        public string numero_serie { get; set; }
        public decimal precocompra { get; set; }
        public string observacao { get; set; }
        /// <summary>
        /// Each entry uses the alter attribute model, not AtivoAtributoNovoAPI.
        /// </summary>
        public List<AtivoAtributoAlterarAPI> atributos { get; set; }
        /// <summary>
        /// Typed as SituacaoAtivo, not the SituacaoHistoricoAtivo used by the asset models.
        /// </summary>
        public SituacaoAtivo situacao { get; set; }
        /// <summary>
        /// Nullable, so data_aquisicao may be left null.
        /// </summary>
        public DateTime? data_aquisicao { get; set; }
        public string origem { get; set; }
        public string nota_fiscal { get; set; }
        public string estabelecimento { get; set; }
        public string importacao_hash { get; set; }
        public string localdeestoque { get; set; }
    }
}
