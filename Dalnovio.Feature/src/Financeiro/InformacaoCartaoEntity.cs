/*
 * Maps financas.informacoescartoes rows, each tying a card operation type and an estabelecimento
 * to optional references to a card brand, an electronic means and a card operator. The default
 * view order is lastupdate descending, so the most recently updated records come first.
 */
using Dalnovio.Common.Database;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Financeiro
{
    [Table("informacoescartoes", Schema = "financas")]
    [YodaViewOrderBy("Por Código", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class InformacaoCartaoEntity : YodaEntity
    {
        [Key]
        public Guid informacaocartao { get; set; }
        public TipoOperacao tipooperacaocartao { get; set; }
        public Guid? bandeiracartao { get; set; }
        public Guid? meioeletronico { get; set; }
        public Guid? operadoracartao { get; set; }
        public Guid estabelecimento { get; set; }
        public DateTime lastupdate { get; set; }

        // Each of the three navigation properties is declared as a left join for views because its
        // foreign key is nullable; an inner join would drop rows that lack that reference.
        [ForeignKey("bandeiracartao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual BandeiraCartaoEntity BandeiraCartao { get; set; }

        [ForeignKey("meioeletronico")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual MeioEletronicoEntity MeioEletronico { get; set; }

        [ForeignKey("operadoracartao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual OperadoraCartaoEntity OperadoraCartao { get; set; }
    }

}
