/*
 * Maps the ns.paises table, keyed by the pais code stored as text, with the name shown and
 * filterable; lists sort by name, not by code, by default.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.TabelaPadrao
{
    [Table("paises", Schema = "ns")]
    [YodaViewOrderBy("Por Nome", new string[] { "nome" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class PaisEntity : YodaEntity
    {
        [Key]
        [YodaViewDisplay("País", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string pais { get; set; }

        [YodaViewDisplay("Nome")]
        [YodaViewFiltered("")]
        public string nome { get; set; }

        public PaisEntity()
        {

        }
    }
}
