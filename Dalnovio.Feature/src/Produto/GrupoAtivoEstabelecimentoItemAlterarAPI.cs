/*
 * Binds the inherited item fields to api_grupo_ativo_estabelecimento_item_alterar under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupo_ativo_estabelecimento_item_alterar")]
    public class GrupoAtivoEstabelecimentoItemAlterarAPI : GrupoAtivoEstabelecimentoItemAPI
    {
    }
}
