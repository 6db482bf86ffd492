/*
 * Holds the shared field set, with no API attribute of its own, which BaseAtivoMultiploNovoAPI and
 * BaseAtivoMultiploAlterarAPI inherit and bind to their locacoes entries.
 */
using Dalnovio.API;
using System;
using System.Collections.Generic;

namespace Dalnovio.Feature.Produto
{
    public class BaseAtivoMultiploAPI : APIModel
    {
        public string id { get; set; }
        public string tipo_id { get; set; }
        public string grupoempresarial_id { get; set; }
        public string produto { get; set; }
        public decimal precocompra { get; set; }
        public string observacao { get; set; }
        public DateTime? data_aquisicao { get; set; }
        public string origem { get; set; }
        public string nota_fiscal { get; set; }
        public string estabelecimento { get; set; }
        public string localdeestoque { get; set; }
        /// <summary>
        /// Both the new and the alter subclass reuse AtivoAtributoAlterarAPI here.
        /// </summary>
        public List<AtivoAtributoAlterarAPI> atributos { get; set; }
        /// <summary>
        /// A plain int, so it holds 0 when not set.
        /// </summary>
        public int quantidadeitens { get; set; }
    }
}
