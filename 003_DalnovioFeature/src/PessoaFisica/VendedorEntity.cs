using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.PessoaFisica
{
    /// <summary>
    /// Read-only listing of sellers from a view in the locacoes schema, grouped on id, ordered by
    /// codigo.
    /// </summary>
    [Table("vw_vendedores", Schema = "locacoes")]
    [YodaGroupMode(YodaGroupMode.Group, "id", Conjunto = YodaTipoConjunto.Prioritario)]
    [YodaViewOrderBy("Por Código", "codigo", YodaViewOrderByDirection.Asc, YodaDataType.Default, Default = true)]
    public class VendedorEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.String)]
        public String codigo { get; set; }

        [YodaViewDisplay("Nome", DataType = YodaDataType.String)]
        public String nome { get; set; }
    }
}
