/*
 * Maps rows of crm.documenttemplate for the Yoda views and builds the insert, update and delete
 * payloads from its own values. Keys are sent as Guid text. The insert payload also takes the
 * business group from the current session entity at the moment it is built.
 */
namespace Dalnovio.Feature.AreaNegocio
{
    [System.ComponentModel.DataAnnotations.Schema.Table("documenttemplate", Schema = "crm")]
    [Dalnovio.Framework.Yoda.YodaViewOrderByAttribute("Por Código", new string[] { "codigo" }, Dalnovio.Framework.Yoda.YodaViewOrderByDirection.Asc, Dalnovio.Framework.Yoda.YodaDataType.Text, Default = true)]
    [Dalnovio.Framework.Yoda.YodaViewOrderByAttribute("Por Descrição", new string[] { "descricao" }, Dalnovio.Framework.Yoda.YodaViewOrderByDirection.Asc, Dalnovio.Framework.Yoda.YodaDataType.Text)]
    public class DocumentTemplateEntity : Dalnovio.Framework.Yoda.YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key()]
        public System.Guid documenttemplate { get; set; }

        // A text column displayed with the Integer display type, while its sort order above is
        // declared as Text.
        [Dalnovio.Framework.Yoda.YodaViewDisplay("Código", DataType = Dalnovio.Framework.Yoda.YodaDataType.Integer)]
        [Dalnovio.Framework.Yoda.YodaViewFiltered("")]
        public System.String codigo { get; set; }

        [Dalnovio.Framework.Yoda.YodaViewDisplay("Descrição")]
        [Dalnovio.Framework.Yoda.YodaViewFiltered("")]
        public System.String descricao { get; set; }

        // Not copied into any payload; the insert parser reads the group id from the session
        // instead.
        public System.Guid id_grupoempresarial { get; set; }

        public DocumentTemplateNovoAPI ParserToAreaNegocioNovoAPI()
        {
            // id_grupoempresarial is filled from
            // SessionEntidadeEmpresarialSingleton.GetCurrent().id, so two calls under different
            // current entities give different payloads for the same record.
            return new DocumentTemplateNovoAPI()
            {
                documenttemplate = this.documenttemplate.ToString(),
                codigo = this.codigo,
                descricao = this.descricao,
                id_grupoempresarial = Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Framework.CoreApplication.SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString()
            };
        }

        public DocumentTemplateAlterarAPI ParserToDocumentTemplateAlterarAPI()
        {
            return new DocumentTemplateAlterarAPI()
            {
                documenttemplate = this.documenttemplate.ToString(),
                codigo = this.codigo,
                descricao = this.descricao
            };
        }

        public DocumentTemplateExcluirAPI ParserToDocumentTemplateExcluirAPI()
        {
            return new DocumentTemplateExcluirAPI()
            {
                documenttemplate = this.documenttemplate.ToString()
            };
        }
    }
}
