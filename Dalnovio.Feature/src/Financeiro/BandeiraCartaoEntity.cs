/*
 * Maps rows of the card brand table in the financas schema to an entity whose Guid key is the
 * target of InformacaoCartaoEntity's optional bandeiracartao join.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Financeiro
{
    /// <summary>
    /// Card brand read model, sorted by code.
    /// </summary>
    [Table("bandeirascartoes", Schema = "financas")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class BandeiraCartaoEntity : YodaEntity
    {
        // The Guid primary key that InformacaoCartaoEntity.bandeiracartao holds.
        [Key]
        public Guid bandeiracartao { get; set; }
        public String codigo { get; set; }
    }

}
