/*
 * Maps the contract template table to Yoda views with a Guid key, a code and a description,
 * ordered by code unless the description ordering is picked.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// Grouped by modelocontrato in the zoom group mode, with code and description orderings.
    /// </summary>
    [Table("modeloscontratos", Schema = "financas")]
    [YodaGroupMode(YodaGroupMode.Conjunto, "modelocontrato", Conjunto = YodaTipoConjunto.ModeloContrato)]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class ModeloContratoEntity : YodaEntity
    {
        // The group mode attribute names this column as a string, so renaming the property breaks
        // grouping.
        [System.ComponentModel.DataAnnotations.Key]
        public Guid modelocontrato { get; set; }

        // The order-by attributes name codigo and descricao as strings and must follow any rename.
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }
    }
}
