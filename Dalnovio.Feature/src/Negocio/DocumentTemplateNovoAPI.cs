/*
 * Creates a document template with codigo, descricao and id_grupoempresarial; the change model has
 * no id_grupoempresarial.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_DocumentTemplateNovo")]
    public class DocumentTemplateNovoAPI : APIModel
    {

        public string documenttemplate { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }

        public string id_grupoempresarial { get; set; }
    }
}
