/*
 * Carries the fields for api_movimentoitemalterar in the servicos group, the same as
 * MovimentoItemNovoAPI, with movimento as the owning key.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Produto
{
    [API("servicos", "api_movimentoitemalterar")]
    public class MovimentoItemAlterarAPI : APIModel
    {
        public string movimentoitem { get; set; }
        public string movimento { get; set; }
        public string produto { get; set; }
        public string objetoservicobase { get; set; }

    }
}
