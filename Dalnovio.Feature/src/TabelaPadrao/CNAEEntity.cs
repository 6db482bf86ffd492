/*
 * Maps the ns.cnaes table, keyed by the cnae text, with every column shown and filterable; lists
 * sort by code ascending by default, with a second order by description.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.TabelaPadrao
{
    [Table("cnaes", Schema = "ns")]
    [YodaViewOrderBy("Por CNAE", new string[] { "cnae" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class CNAEEntity : YodaEntity
    {
        [Key]
        [YodaViewDisplay("CNAE", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string cnae { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        // The parent code is a plain string; no navigation property ties it to another row.
        [YodaViewDisplay("Pai")]
        [YodaViewFiltered("")]
        public string cnaepai { get; set; }

        public CNAEEntity()
        {

        }
    }
}
