/*
 * Holds the shared id, grupo_ativo_estabelecimento and estabelecimento fields, with no API
 * attribute, for the item new and alter subclasses to inherit.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    public class GrupoAtivoEstabelecimentoItemAPI : APIModel
    {
        public string id { get; set; }
        public string grupo_ativo_estabelecimento { get; set; }
        public string estabelecimento { get; set; }
    }
}
