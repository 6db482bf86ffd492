/*
 * Carries the fields for api_categoriadeprodutosnovo_v2 in the estoque group. The fields match the
 * alter model, while the delete model binds to an entry without the _v2 suffix.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("estoque", "api_categoriadeprodutosnovo_v2")]
    public class CategoriaProdutoNovoAPI : APIModel
    {
        public string id { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public bool complementarcodigoproduto { get; set; }
        public string sigla { get; set; }
        public string categoriasuperior { get; set; }
        public string figuratributaria { get; set; }
        public string ncm { get; set; }
        public bool controlaestoque { get; set; }
        /// <summary>
        /// The three quantity limits are decimals and hold 0 when not set.
        /// </summary>
        public decimal quantidademinima { get; set; }
        public decimal quantidademaxima { get; set; }
        public decimal quantidadealerta { get; set; }
        public string dimensaohorizontal { get; set; }
        public string dimensaovertical { get; set; }
        /// <summary>
        /// Both duplication flags default to false when not set.
        /// </summary>
        public bool duplicarparacatalogodeoferta { get; set; }
        public bool duplicarparacategoriadeativo { get; set; }
    }
}
