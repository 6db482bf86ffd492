/*
 * Carries only the ativohistoricoofertacomponente key for
 * api_AtivoHistoricoOfertaComponenteexcluir under servicos.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_AtivoHistoricoOfertaComponenteexcluir")]
    public class AtivoHistoricoOfertaComponenteExcluirAPI : APIModel
    {
        public string ativohistoricoofertacomponente { get; set; }
    }
}
