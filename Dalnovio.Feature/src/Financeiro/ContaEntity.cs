/*
 * Maps rows of the financas.contas table, grouped by estabelecimento and listed by default in
 * ascending codigo order; banco is nullable, so an account can exist without a bank reference.
 */
using Dalnovio.Common.Utils;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Financeiro
{
    [Table("contas", Schema = "financas")]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "estabelecimento")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ContaEntity: YodaEntity
    {
        [Key]
        public Guid conta { get; set; }
        
        public String codigo { get; set; }
        
        public String nome { get; set; }

        public Guid? banco { get; set; }
    }
}
