/*
 * Carries the fields for api_movimentoitemnovo in the servicos group, the same as the alter model,
 * with movimento as the owning key.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_movimentoitemnovo")]
    public class MovimentoItemNovoAPI : APIModel
    {
        public string movimentoitem { get; set; }
        public string movimento { get; set; }
        public string produto { get; set; }
        public string objetoservicobase { get; set; }

    }
}
