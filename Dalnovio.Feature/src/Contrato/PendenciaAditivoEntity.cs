/*
 * Reads pending amendment quantities from the locacoes.vw_pendencias_aditivos view, one row per
 * contract, customer, product and establishment, with the quantity already shipped.
 */
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("vw_pendencias_aditivos", Schema = "locacoes")]
    public class PendenciaAditivoEntity : YodaEntity
    {
        /// <summary>
        /// The four text columns form a composite key ordered by their Column Order values, so a
        /// row is identified only by all four together.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [Column(Order = 0)]
        public string contrato { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        [Column(Order = 2)]
        public string cliente { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        [Column(Order = 3)]
        public string produto { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        [Column(Order = 4)]
        public string estabelecimento { get; set; }
        public double qtd_enviada { get; set; }
    }
}
