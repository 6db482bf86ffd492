/*
 * Model tagged "servicos", "api_ordemservicoexcluir" that carries only the service order key, as a
 * string.
 */
namespace Dalnovio.Feature.OrdemServico
{
    using Dalnovio.API;

    [Dalnovio.API.API("servicos", "api_ordemservicoexcluir")]
    public class OrdemServicoExcluirAPI : Dalnovio.API.APIModel
    {
        public string ordemservico { get; set; }
    }
}
