/*
 * Binds the inherited item fields to api_grupo_ativo_estabelecimento_item_novo under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupo_ativo_estabelecimento_item_novo")]
    public class GrupoAtivoEstabelecimentoItemNovoAPI : GrupoAtivoEstabelecimentoItemAPI
    {
    }
}
