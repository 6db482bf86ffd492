/*
 * Carries only the ativohistoricooferta key for api_AtivoHistoricoOfertaexcluir under servicos.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_AtivoHistoricoOfertaexcluir")]
    public class AtivoHistoricoOfertaExcluirAPI : APIModel
    {
        public string ativohistoricooferta { get; set; }
    }
}
