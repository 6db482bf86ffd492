/*
 * Maps financas.rateiospadrao. The YodaGroupMode attribute scopes rows by grupoempresarial, and
 * views sort by the displayed nome by default. RateioPadraoViewLookup and
 * RateioPadraoFreteViewLookup both read this entity.
 */
using Dalnovio.Framework.Yoda;
using UIB = Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Financeiro
{
    [Table("rateiospadrao", Schema = "financas")]
    [YodaViewOrderBy("Por Código", new[] { nameof(nome) }, Default = true)]
    [YodaGroupMode(YodaGroupMode.GrupoEmpresarial, nameof(grupoempresarial))]
    public class RateioPadraoEntity : YodaEntity
    {
        [Key]
        public Guid rateiopadrao { get; set; }

        [YodaViewDisplay("Nome")]
        public string nome { get; set; }

        public Guid grupoempresarial { get; set; }

        public DateTime? lastupdate { get; set; }
    }
}
