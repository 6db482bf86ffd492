/*
 * Maps crm.documenttemplate rows, which are templates with a code and description, and builds
 * create, update and delete payloads with their ids as strings. The create payload takes its
 * business group from the current session. The update payload carries no business group at all.
 * The entity's own id_grupoempresarial is not read by any of the three methods.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Negocio
{
    [Table("documenttemplate", Schema = "crm")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, default(YodaDataType))]
    public class DocumentTemplateEntity : YodaEntity
    {
        [Key]
        public Guid documenttemplate { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        public string codigo { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }

        // This column is a non-nullable Guid, and none of the parser methods below read it.
        public Guid id_grupoempresarial { get; set; }

        #region LinksExternos
        #endregion
        // Despite its name, this method returns a DocumentTemplateNovoAPI, which is the create
        // payload for this template.
        public DocumentTemplateNovoAPI ParserToAreaNegocioNovoAPI()
        {
            DocumentTemplateNovoAPI DocumentTemplateNovoAPIitem = new DocumentTemplateNovoAPI();
            DocumentTemplateNovoAPIitem.documenttemplate = documenttemplate.ToString();
            DocumentTemplateNovoAPIitem.codigo = codigo;
            DocumentTemplateNovoAPIitem.descricao = descricao;
            // The group id comes from the session singleton at call time, not from the
            // id_grupoempresarial field.
            DocumentTemplateNovoAPIitem.id_grupoempresarial = Common.Utils.SimpleSingleton<Framework.CoreApplication.SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
            return DocumentTemplateNovoAPIitem;
        }

        // This payload has only key, code and description; no group id is sent on update.
        public DocumentTemplateAlterarAPI ParserToDocumentTemplateAlterarAPI()
        {
            DocumentTemplateAlterarAPI DocumentTemplateAlterarAPIitem = new DocumentTemplateAlterarAPI();
            DocumentTemplateAlterarAPIitem.documenttemplate = documenttemplate.ToString();
            DocumentTemplateAlterarAPIitem.codigo = codigo;
            DocumentTemplateAlterarAPIitem.descricao = descricao;
            return DocumentTemplateAlterarAPIitem;
        }

        // The delete payload carries only the key, as a string.
        public DocumentTemplateExcluirAPI ParserToDocumentTemplateExcluirAPI()
        {
            DocumentTemplateExcluirAPI DocumentTemplateExcluirAPIitem = new DocumentTemplateExcluirAPI();
            DocumentTemplateExcluirAPIitem.documenttemplate = documenttemplate.ToString();
            return DocumentTemplateExcluirAPIitem;
        }
    }
}
