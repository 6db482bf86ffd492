/*
 * Maps financas.meioseletronicoscartoes rows, keyed by meioeletronicocartao and listed by
 * ascending codigo; InformacaoCartaoEntity reaches it through its nullable meioeletronico field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Financeiro
{
    [Table("meioseletronicoscartoes", Schema = "financas")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class MeioEletronicoEntity : YodaEntity
    {
        [Key]
        public Guid meioeletronicocartao { get; set; }
        public String codigo { get; set; }

    }

}
