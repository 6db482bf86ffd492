/*
 * Maps ns.contaspadroes, which links an establishment id to an account id with no navigation
 * properties. The default order, captioned Por Código, sorts by lastupdate descending.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Financeiro
{
    [Table("contaspadroes", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new[] { nameof(lastupdate) }, YodaViewOrderByDirection.Desc, Default = true)]
    public class ContaPadraoEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }
        public Guid id_estabelecimento { get; set; }

        public Guid id_conta { get; set; }

        public DateTime lastupdate { get; set; }
    }
}
