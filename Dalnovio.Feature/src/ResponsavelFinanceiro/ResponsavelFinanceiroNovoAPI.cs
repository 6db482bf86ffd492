/*
 * Model tagged "ns", "api_responsavelfinanceironovo" that carries group, person and name as
 * strings and qualificacao as an int.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.ResponsavelFinanceiro
{
    [Dalnovio.API.API("ns", "api_responsavelfinanceironovo")]
    public class ResponsavelFinanceiroNovoAPI : Dalnovio.API.APIModel
    {
        public string idgrupoempresarial { get; set; }

        public string pessoa { get; set; }

        public string nome { get; set; }

        public int qualificacao { get; set; }

    }
}
