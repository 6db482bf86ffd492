/*
 * Model for updating the freight value per product on a deal. Both identifiers are strings, not
 * Guids.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_atualiza_valorfrete_por_produto")]
    public class NegocioAtualizaFreteProdutoAPI : APIModel
    {
        public string documento { get; set; }

        public string item_tabela_entrega { get; set; }
    }
}
