/*
 * Maps tax figures to the figurastributarias table in the estoque schema, with a key, a code and a
 * description. The listing orders by codigo by default and can also order by descricao.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    [Table("figurastributarias", Schema="estoque")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc)]
    public partial class FiguraTributariaEntity: YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("descricao")] Descricao
        }

        [Key]
        public Guid figuratributaria { get; set; }

        // codigo and descricao are the two listed and filterable columns, matching the two Field
        // values.
        [YodaViewDisplay("Código", DataType=YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }
    }
}
