/*
 * Carries the fields for api_categoriaativoalterar in the servicos group, the same as
 * CategoriaAtivoNovoAPI.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_categoriaativoalterar")]
    public class CategoriaAtivoAlterarAPI : APIModel
    {
        public string idcategoriaativo { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public bool bloqueado { get; set; }
        /// <summary>
        /// integradocomcontabil and tipo are plain ints, not enums, so this model does not fix
        /// their allowed values; both hold 0 when not set.
        /// </summary>
        public int integradocomcontabil { get; set; }
        public int tipo { get; set; }
        public bool usamodelo { get; set; }
        public bool usagarantia { get; set; }
        public bool usanumeroserie { get; set; }
        public string categoriaativo_pai { get; set; }
    }
}
