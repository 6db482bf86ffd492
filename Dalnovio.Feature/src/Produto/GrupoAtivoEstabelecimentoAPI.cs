/*
 * Holds the shared id, codigo and descricao fields, with no API attribute, for the new and alter
 * subclasses to inherit.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    public class GrupoAtivoEstabelecimentoAPI : APIModel
    {
        public string id { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
    }
}
