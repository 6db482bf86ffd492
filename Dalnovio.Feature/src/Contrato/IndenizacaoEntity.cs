/*
 * Maps one returned product line from an indemnity view, keyed by the returned product. It carries
 * quantities, values, discount and spare-part data used to price losses. The nullable
 * indenizacaoretorno means a line may exist with no stored indemnity yet.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_indenizacao_retorno", Schema = "locacoes")]
    public class IndenizacaoEntity : YodaEntity
    {
        [Key]
        public Guid retornoproduto { get; set; }

        public Guid documentoretorno_id { get; set; }

        public Guid? indenizacaoretorno { get; set; }

        public String especificacao { get; set; }

        public Double valor_indenizacao { get; set; }

        public Double quantidade { get; set; }

        public bool inutilizado { get; set; }
        public bool troca_peca { get; set; }
        public bool transformacao { get; set; }
        /// <summary>
        /// Nullable, so it reads as null when nothing has been stored for the line.
        /// </summary>
        public Double? total_gravado { get; set; }
        public Double desconto { get; set; }


        public Guid produto_id { get; set; }

        public Guid contrato_id { get; set; }

        public Double qtd_perda { get; set; }

        public Double? qtd_peca { get; set; }

        public string desc_peca { get; set; }

        public Double? valor_peca { get; set; }

        /// <summary>
        /// Not mapped and never computed here, so it stays zero unless the caller fills it.
        /// </summary>
        [NotMapped]
        public double total { get; set; }
    }
}
