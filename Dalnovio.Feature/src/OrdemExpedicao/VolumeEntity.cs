/*
 * Maps the estoque.volumes table, one row per volume keyed by its numero and listed in ascending
 * number order by default.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    [Table("volumes", Schema = "estoque")]
    [YodaViewOrderBy("Por Número", new string[] { "numero" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class VolumeEntity : YodaEntity
    {
        [Key]
        public long numero { get; set; }
        // Held as text, so no numeric check or arithmetic is applied to it here.
        public string totalizadordopedido { get; set; }

        public VolumeEntity() : base()
        {
        }
    }
}
