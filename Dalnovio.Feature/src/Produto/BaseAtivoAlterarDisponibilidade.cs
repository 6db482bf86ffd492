/*
 * Carries the objetoservicobase key and an inativar flag for
 * alterar_inativacao_manual_ativo_locacoes in the locacoes group.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("locacoes", "alterar_inativacao_manual_ativo_locacoes")]
    public class BaseAtivoAlterarDisponibilidade : APIModel
    {
        public string objetoservicobase { get; set; }
        public bool inativar { get; set; }
    }
}
