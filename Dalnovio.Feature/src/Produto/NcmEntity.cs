/*
 * Maps ns.tipi rows to NCM codes with descriptions. The string ncm column is itself the primary
 * key, so a product's tipi text column can join to it directly, as the Ncm navigation in
 * ProdutoEntity does. Sorting defaults to code, with description as the second option.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    [YodaViewOrderByAttribute("Por Código", new string[] {
                "ncm"}, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default=true)]
    [YodaViewOrderByAttribute("Por Descrição", new string[] {
                "descricao"}, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    [Table("tipi", Schema="ns")]
    public class NcmEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("ncm")] Ncm,
            [Description("descricao")] Descricao
        }

        [YodaViewDisplayAttribute("Código", DataType=YodaDataType.Text)]
        [YodaViewFilteredAttribute("")]
        [Key()]
        public string ncm { get; set; }

        [YodaViewDisplayAttribute("Descrição")]
        [YodaViewFilteredAttribute("")]
        public string descricao { get; set; }
    }
}
