/*
 * Maps rows of ns.entidadesetiquetas to an entity with a numeric codigo key and a descricao,
 * listed by default in ascending codigo order sorted as an integer.
 */
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.ImpressaoCodigoBarra
{
    [Table("entidadesetiquetas", Schema = "ns")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer, Default = true)]
    public class EntidadeCodigoBarraEntity: YodaEntity
    {
        [Key]
        [YodaViewDisplay("Código")]
        public long codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }
    }
}
