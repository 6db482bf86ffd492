/*
 * Maps the ns.tiposlogradouros table, keyed by the tipologradouro text, with the description shown
 * and filterable; lists sort by description rather than by key by default.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.TabelaPadrao
{
    [Table("tiposlogradouros", Schema = "ns")]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class TipoLogradouroEntity : YodaEntity
    {
        [Key]
        [YodaViewDisplay("Tipo Logradouro", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string tipologradouro { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        public TipoLogradouroEntity()
        {

        }
    }
}
