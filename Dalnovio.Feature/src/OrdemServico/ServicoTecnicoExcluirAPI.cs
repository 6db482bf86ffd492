/*
 * Model for api_servicotecnicoexcluir, carrying only the servicotecnico string.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [API("servicos", "api_servicotecnicoexcluir")]
    public class ServicoTecnicoExcluirAPI : APIModel
    {
        public string servicotecnico { get; set; }
    }
}
