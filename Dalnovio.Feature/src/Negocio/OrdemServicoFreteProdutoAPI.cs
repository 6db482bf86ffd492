/*
 * APIModel tagged with locacoes and api_atualiza_valorfrete_por_produto_os that carries two
 * strings: documento and item_tabela_entrega.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_atualiza_valorfrete_por_produto_os")]
    public class OrdemServicoFreteProdutoAPI : APIModel
    {
        public string documento { get; set; }
        public string item_tabela_entrega { get; set; }
    }
}
