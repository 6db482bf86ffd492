/*
 * Three payloads for document templates, one per operation, all in the locacoes group;
 * DocumentTemplateEntity fills each one.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [Dalnovio.API.APIAttribute(@"locacoes", @"api_DocumentTemplateNovo")]
    public class DocumentTemplateNovoAPI : Dalnovio.API.APIModel
    {
        public System.String documenttemplate { get; set; }
        public System.String codigo { get; set; }
        public System.String descricao { get; set; }
        /// <summary>
        /// Only the insert payload carries the business group; DocumentTemplateEntity sets it from
        /// the session, not from its own property.
        /// </summary>
        public System.String id_grupoempresarial { get; set; }
    }

    [Dalnovio.API.APIAttribute(@"locacoes", @"api_DocumentTemplateAlterar")]
    public class DocumentTemplateAlterarAPI : Dalnovio.API.APIModel
    {
        public System.String documenttemplate { get; set; }
        public System.String codigo { get; set; }
        public System.String descricao { get; set; }
    }

    [Dalnovio.API.APIAttribute(@"locacoes", @"api_DocumentTemplateExcluir")]
    public class DocumentTemplateExcluirAPI : Dalnovio.API.APIModel
    {
        /// <summary>
        /// Deletion sends the key alone.
        /// </summary>
        public System.String documenttemplate { get; set; }
    }
}
