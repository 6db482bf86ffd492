/*
 * Carries string fields for the api_emitentepadraoalterar call in locacoes, filled by
 * EstabelecimentoEmitentePadrao with quoted, braced Guids and fixed lastupdate and tenant text.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    [API("locacoes", "api_emitentepadraoalterar")]
    public class EstabelecimentoEmitentePadraoAlterarAPI : APIModel
    {
        public string id { get; set; }
        public string estabelecimento { get; set; }
        public string emitente { get; set; }
        public string lastupdate { get; set; }
        public string tenant { get; set; }
    }
}
