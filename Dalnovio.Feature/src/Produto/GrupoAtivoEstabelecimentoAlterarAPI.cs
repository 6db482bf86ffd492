/*
 * Binds the inherited GrupoAtivoEstabelecimentoAPI fields to
 * api_grupo_ativo_estabelecimento_alterar under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupo_ativo_estabelecimento_alterar")]
    public class GrupoAtivoEstabelecimentoAlterarAPI : GrupoAtivoEstabelecimentoAPI
    {
    }
}
