/*
 * Request models for the attachment and document-management API calls. Each class is tied by
 * APIAttribute to "ns" and an API name, and its properties carry the values sent with the request.
 * Three of the models declare no properties at all.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.GED
{
    [APIAttribute("ns", "api_AnexoAlterar")]
    public class AnexoAlterarAPI : APIModel
    {
      
    }

    [APIAttribute("ns", "api_AnexoModuloExcluir_v2")]
    public class AnexoExcluirAPI : APIModel
    {
        public string anexomodulo { get; set; }

        public string deleted_by { get; set; }
    }

    [APIAttribute("ns", "api_AnexoNovo")]
    public class AnexoNovoAPI : APIModel
    {
        public string anexomodulo { get; set; }
        public string arquivo { get; set; }
        public ModuloAnexo modulo { get; set; }
        public string id_modulodoanexo { get; set; }
        /// <summary>
        /// Holds the whole file as raw bytes. AnexoEntity fills it by reading the file at its
        /// caminho path.
        /// </summary>
        public byte[] documento { get; set; }
    }

    [APIAttribute("ns", "api_GEDAlterar")]
    public class GEDAlterarAPI : APIModel
    {
       
    }

    [APIAttribute("ns", "api_GEDExcluir")]
    public class GEDExcluirAPI : APIModel
    {
        public string Anexo { get; set; }
    }

    [APIAttribute("ns", "api_GEDNovo")]
    public class GEDNovoAPI : APIModel
    {
       
    }
}
