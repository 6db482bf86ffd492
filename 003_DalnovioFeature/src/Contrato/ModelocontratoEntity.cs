using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// Grouped by modelocontrato in the zoom group mode, with code and description orderings.
    /// </summary>
    [Table("modeloscontratos", Schema = "financas")]
    [YodaGroupMode(YodaGroupMode.izoom, "modelocontrato", Conjunto = YodaTipoConjunto.Outros)]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.String, Default = true)]
    [YodaViewOrderBy("Por Descrição", new[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.String)]
    public class ModeloContratoEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid modelocontrato { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }
    }
}
