/*
 * Changes a document template's codigo and descricao, keyed by documenttemplate; unlike
 * DocumentTemplateNovoAPI, it has no id_grupoempresarial.
 */
using Dalnovio.API;

namespace Dalnovio.Feature.Negocio
{
    [APIAttribute("crm", "api_DocumentTemplateAlterar")]
    public class DocumentTemplateAlterarAPI : APIModel
    {

        public string documenttemplate { get; set; }

        public string codigo { get; set; }

        public string descricao { get; set; }
    }
}
