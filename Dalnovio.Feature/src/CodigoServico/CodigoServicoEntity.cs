/*
 * Maps rows of the ns.cfop table to an entity with a key, a code and a description; views filter
 * on the code and sort by it in ascending text order by default.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.CodigoServico
{
    [Table("cfop", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new string[] { "cfop" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class CodigoServicoEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid id { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Código")]
        public string cfop { get; set; }

        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }

        // tipo has no view attributes, so views neither display nor filter it.
        public int tipo { get; set; }
    }
}
