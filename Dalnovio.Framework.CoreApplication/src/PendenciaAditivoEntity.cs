/*
 * Maps rows of the locacoes.vw_pendencias_aditivos view through YodaEntity. A row is identified by
 * the four string columns contrato, cliente, produto and estabelecimento together, with
 * qtd_enviada as a double.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.CoreApplication
{
    [Table("vw_pendencias_aditivos", Schema = "locacoes")]
    public class PendenciaAditivoEntity : YodaEntity
    {
        [Key, Column(Order = 0)]
        public string contrato { get; set; }

        [Key, Column(Order = 2)]
        public string cliente { get; set; }

        [Key, Column(Order = 3)]
        public string produto { get; set; }

        [Key, Column(Order = 4)]
        public string estabelecimento { get; set; }
        public double qtd_enviada { get; set; }
    }
}
