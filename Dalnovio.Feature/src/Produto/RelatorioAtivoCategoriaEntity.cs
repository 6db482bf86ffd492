/*
 * Maps the nsview.vw_AtivoPorCategoria_locacoes view for the asset-by-category report. Each row
 * carries an establishment, a category, a situation and a numeric quantity, and every column is
 * filterable and displayed. The view offers two sort options, with category as the default.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// The YodaViewOrderBy attributes give two sort choices, "Por Categoria" (Default = true) and
    /// "Por Estabelecimento", both ascending.
    /// </summary>
    [Table("vw_AtivoPorCategoria_locacoes", Schema = "nsview")]
   [YodaViewOrderBy("Por Categoria", new string[] { "categoria" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer, Default = true)]
   [YodaViewOrderBy("Por Estabelecimento", new string[] { "estabelecimento" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer)]
    public class RelatorioAtivoCategoriaEntity : YodaEntity
    {
        // The Guid id marked with Key identifies each row of the view.
        [Key]
        public Guid id { get; set; }

        /// <summary>
        /// estabelecimento
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Estabelecimento")]
        public String estabelecimento { get; set; }

        /// <summary>
        /// categoria
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Categoria")]
        public String categoria { get; set; }

        /// <summary>
        /// situação
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Situação")]
        public string situacao { get; set; }

        /// <summary>
        /// Qtd
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Quantidade", DataType = YodaDataType.Numeric)]
        public Decimal qtd { get; set; }

    }
}
