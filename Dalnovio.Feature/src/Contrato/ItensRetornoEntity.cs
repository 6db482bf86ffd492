/*
 * Reads returned-product totals from the locacoes.vw_produtos_retornados view, one row per return
 * document and product code, with the view's quantity columns and the weight.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_produtos_retornados", Schema = "locacoes")]
    public class ItensRetornoEntity : YodaEntity
    {
        /// <summary>
        /// The key is composite, with documentoretorno_id first and codigo second by Column Order,
        /// so a row is identified only by the pair.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [Column(Order = 1)]
        public Guid documentoretorno_id { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        [Column(Order = 2)]
        public string codigo { get; set; }
        public string especificacao { get; set; }
        public double qtd_bom { get; set; }
        public double qtd_perda { get; set; }
        public double qtd_troca { get; set; }
        public double qtd_inut { get; set; }
        public double qtd_total { get; set; }
        public double qtd_cob { get; set; }

        public double peso { get; set; }
    }
}
