/*
 * Request model for api_documentosenvionovo that carries only fields inherited from
 * DocumentoEnvioAPI.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Contrato
{
    [APIAttribute("locacoes", "api_documentosenvionovo")]
    public class DocumentoEnvioNovoAPI : DocumentoEnvioAPI
    {
        
    }
}
