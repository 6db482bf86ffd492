/*
 * Maps components to the componentes table in the servicos schema, ordered by codigo. Each
 * component belongs to one component group and may point to an offer catalogue entry and to an
 * item.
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
    [Table("componentes", Schema = "servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public partial class ComponenteEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("descricao")] Descricao
        }

        [Key]
        public Guid componente { get; set; }
        // id_grupoempresarial is stored here, but the request conversions take the session's
        // current group instead.
        public Guid id_grupoempresarial { get; set; }
        // grupodecomponente is a non-nullable Guid, so every component has a group. Its
        // GrupoComponente relation carries no left-join attribute, unlike the two optional links
        // below.
        public Guid grupodecomponente { get; set; }
        public Guid? catalogooferta{ get; set; }
        public Guid? id_item { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        [ForeignKey("grupodecomponente")]
        [YodaViewForeignKeyDisplay("Grupo de Componente", "codigo")]
        public virtual GrupoComponenteEntity GrupoComponente { get; set; }

        // catalogooferta and id_item may be null, and the left joins on them keep such components
        // listed.
        [ForeignKey("catalogooferta")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Catálogo de Oferta", "codigo")]
        public virtual CatalogoOfertaEntity CatalogoOferta { get; set; }

        [ForeignKey("id_item")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Item", "item")]
        public virtual ItemEntity Item { get; set; }
    }
}
