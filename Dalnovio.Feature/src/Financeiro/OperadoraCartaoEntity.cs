/*
 * Maps rows of the card operator table in the financas schema to an entity whose Guid key is the
 * target of InformacaoCartaoEntity's optional operadoracartao join.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Financeiro
{
    /// <summary>
    /// Card operator read model, sorted by code.
    /// </summary>
    [Table("operadorascartoes", Schema = "financas")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class OperadoraCartaoEntity : YodaEntity
    {
        // The Guid primary key that InformacaoCartaoEntity.operadoracartao holds.
        [Key]
        public Guid operadoracartao { get; set; }
        public String codigo { get; set; }

    }

}
