/*
 * Maps financas.layoutscobrancas, keyed by layoutcobranca. It holds a name, an Int64
 * layoutrelatorio, a one-byte implementacao, a bank key and a last-update time. Views sort by nome
 * by default.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Financeiro
{
    [Table("layoutscobrancas", Schema = "financas")]
    [YodaViewOrderBy("Por Código", new[] { nameof(nome) }, Default = true)]
    public class LayoutCobrancaEntity : YodaEntity
    {
        [Key]
        public Guid layoutcobranca { get; set; }
        public string nome { get; set; }
        public Int64 layoutrelatorio { get; set; }
        public byte implementacao { get; set; }
        public Guid banco { get; set; }
        public DateTime lastupdate { get; set; }
    }
}
