/*
 * Maps one movement row of estoque.ra_movimentos, linked to both an order (ra) and one of its
 * items (ra_item). Each row records the movement type, the quantity needed against the quantity
 * counted, whether it was checked and its status, listed newest first by lastupdate.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    [Table("ra_movimentos", Schema = "estoque")]
    [YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class OrdemExpedicaoMovimentosEntity : YodaEntity
    {
        [Key]
        public Guid ra_movimento { get; set; }
        public Guid ra { get; set; }
        public Guid ra_item { get; set; }
        public TipoMovimentacaoOrdemExpedicao tipo { get; set; }
        public double quantidade_necessaria { get; set; }
        public double quantidade_apurada { get; set; }
        public bool conferido { get; set; }
        public SituacaoOrdemExpedicaoItem status { get; set; }
        public DateTime lastupdate { get; set; }
        // Unlike the item's localdeestoque, this one is not nullable, so every movement names a
        // stock location.
        public Guid localdeestoque { get; set; }

        public OrdemExpedicaoMovimentosEntity() : base()
        {
            this.quantidade_necessaria = 0;
            this.quantidade_necessaria = 0;
        }
    }
}
