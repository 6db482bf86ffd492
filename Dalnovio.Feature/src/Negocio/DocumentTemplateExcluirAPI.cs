/*
 * Identifies the document template to delete by its documenttemplate key alone.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_DocumentTemplateExcluir")]
    public class DocumentTemplateExcluirAPI : APIModel
    {
        public string documenttemplate { get; set; }
    }
}
