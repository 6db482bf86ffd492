/*
 * Binds the inherited GrupoAtivoEstabelecimentoAPI fields to api_grupo_ativo_estabelecimento_novo
 * under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupo_ativo_estabelecimento_novo")]
    public class GrupoAtivoEstabelecimentoNovoAPI : GrupoAtivoEstabelecimentoAPI
    {
    }
}
