/*
 * Adds no properties; its attribute supplies the delete operation name for the three inherited
 * keys.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("locacoes", "api_itemmontagempropostaitemcontratoexcluir")]
    class PedidoItemMontagemPropostaItemContratoExcluirAPI : PedidoItemMontagemPropostaItemContratoAPI
    {
    }
}
