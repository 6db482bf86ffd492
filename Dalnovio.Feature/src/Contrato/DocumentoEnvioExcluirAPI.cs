/*
 * Request model for api_documentosenvioexcluir that adds nothing to DocumentoEnvioAPI's fields.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_documentosenvioexcluir")]
    public class DocumentoEnvioExcluirAPI : DocumentoEnvioAPI
    {
        
    }
}
