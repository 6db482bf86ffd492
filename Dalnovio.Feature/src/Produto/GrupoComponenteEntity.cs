/*
 * Maps the component-group table in the services schema for lists and lookups, ordered by code by
 * default; saving goes through the conversion methods, which send the key, code, description and
 * the session's business group.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.CatalogoOferta;

namespace Dalnovio.Feature.Produto
{
    [Table("gruposdecomponentes", Schema = "servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public partial class GrupoComponenteEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            /// <summary>
            /// The description text must equal the property name codigo below.
            /// </summary>
            [Description("codigo")] Codigo,
            [Description("descricao")] Descricao
        }

        // Referenced by ComponenteEntity.grupodecomponente.
        [Key]
        public Guid grupodecomponente { get; set; }

        // Shown and filterable in lists; ComponenteEntity also shows this column for its group.
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        // Shown and filterable but, unlike codigo, not an ordering option.
        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        // Overwritten from the session when the group is saved.
        public Guid id_grupoempresarial { get; set; }
    }
}
