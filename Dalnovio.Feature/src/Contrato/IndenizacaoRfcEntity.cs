/*
 * Summarizes the indemnity per item of a contract from the view's sent, returned and unusable
 * quantities. The balance and the totals are derived on the object rather than stored.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_resumo_indenizacao", Schema = "locacoes")]
    public class IndenizacaoRfcEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        public Guid contrato { get; set; }

        public String especificacao { get; set; }

        public Double qtd_enviada { get; set; }

        public Double qtd_retornada { get; set; }

        public Double valor_unitario { get; set; }

        public String object_unidade_codigo { get; set; }

        /// <summary>
        /// Sent minus returned; for example 10 sent and 7 returned gives 3.
        /// </summary>
        [NotMapped]
        public double saldo { get { return qtd_enviada - qtd_retornada; } }
        public Double peso { get; set; }

        /// <summary>
        /// Unit value times (sent minus returned plus unusable); with 10, 7, 2 and a unit value of
        /// 4 this gives 4 × 5 = 20.
        /// </summary>
        [NotMapped]
        public double valor_total { get { return valor_unitario * (qtd_enviada - qtd_retornada + qtd_inut); } }

        /// <summary>
        /// Same quantity used by valor_total, so the two stay consistent: with 10, 7 and 2 it is 5.
        /// </summary>
        [NotMapped]
        public double qtd_total { get { return qtd_enviada - qtd_retornada + qtd_inut; } }

        public Double qtd_inut { get; set; }
    }
}
