/*
 * Model for api_tiposerviconovo. It has the same three fields as TipoServicoAlterarAPI and differs
 * only in the call it targets.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.OrdemServico
{
    [API("servicos", "api_tiposerviconovo")]
    public class TipoServicoNovoAPI : APIModel
    {
        public string tiposervico { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
    }
}
