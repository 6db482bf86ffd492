/*
 * Maps rows of the ns.configuracoeslabel table through YodaEntity as pairs of string values, with
 * nome as the primary key.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.CoreApplication
{
    [Table("configuracoeslabel", Schema = "ns")]
    public class ConfigLabelEntity : YodaEntity
    {
        [Key]
        public string nome { get; set; }
        public string valor { get; set; }
    }
}
