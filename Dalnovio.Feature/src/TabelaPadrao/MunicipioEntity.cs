/*
 * Maps the ns.municipios table, keyed by the IBGE code held as text, with name and state shown and
 * filterable; its single order sorts by IBGE ascending and is the default.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.TabelaPadrao
{
    [Table("municipios", Schema = "ns")]
    [YodaViewOrderBy("Por IBGE", new string[] { "ibge" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class MunicipioEntity : YodaEntity
    {
        [Key]
        [YodaViewDisplay("IBGE", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string ibge { get; set; }

        [YodaViewDisplay("Nome")]
        [YodaViewFiltered("")]
        public string nome { get; set; }

        [YodaViewDisplay("UF")]
        [YodaViewFiltered("")]
        public string uf { get; set; }

        public MunicipioEntity()
        {

        }
    }
}
