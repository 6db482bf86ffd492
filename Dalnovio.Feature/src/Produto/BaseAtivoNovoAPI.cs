/*
 * Carries the fields for api_objetoservicobasenovo in the servicos group. It differs from
 * BaseAtivoAlterarAPI in typing atributos as AtivoAtributoNovoAPI, in adding id_conjunto_anexo and
 * in having no situacao field.
 */
using Dalnovio.API;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_objetoservicobasenovo")]
    public class BaseAtivoNovoAPI : APIModel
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
        /// Each entry uses the new attribute model, not the alter one.
        /// </summary>
        public List<AtivoAtributoNovoAPI> atributos { get; set; }
        /// <summary>
        /// Only this create model has this field; the alter model does not.
        /// </summary>
        public string id_conjunto_anexo { get; set; }
        /// <summary>
        /// Nullable, so data_aquisicao may be left null.
        /// </summary>
        public DateTime? data_aquisicao { get; set; }
        public string origem { get; set; }
        public string nota_fiscal { get; set; }
        public string estabelecimento { get; set; }
        public string localdeestoque { get; set; }
        public string importacao_hash { get; set; }
    }
}
