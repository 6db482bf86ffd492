/*
 * Stores an indemnity total and its discount for one returned product line, keyed by its own id
 * and linked through retornoproduto_id.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("indenizacaoretorno", Schema = "locacoes")]
    public class IndenizacaoRetornoEntity: YodaEntity
    {
        [Key]
        public Guid indenizacaoretorno { get; set; }
        public Guid retornoproduto_id { get; set; }
        public Double total { get; set; }
        public Double desconto { get; set; }

    }
}
