/*
 * Carries only the id for api_grupo_ativo_estabelecimento_item_excluir under locacoes.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "api_grupo_ativo_estabelecimento_item_excluir")]
    public class GrupoAtivoEstabelecimentoItemExcluirAPI : APIModel
    {
        public string id { get; set; }
    }
}
