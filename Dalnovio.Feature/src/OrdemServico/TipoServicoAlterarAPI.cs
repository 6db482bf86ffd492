/*
 * Model for api_tiposervicoalterar, carrying the tiposervico string together with codigo and
 * descricao.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [API("servicos", "api_tiposervicoalterar")]
    public class TipoServicoAlterarAPI : APIModel
    {
        public string tiposervico { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
    }
}
