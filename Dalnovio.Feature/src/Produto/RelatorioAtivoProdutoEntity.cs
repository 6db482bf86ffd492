/*
 * Maps the nsview.vw_ativoporproduto_locacoes view used by AtivoProdutoViewBrowser. Each row
 * carries establishment, category, product and situation text plus a decimal quantity shown as
 * Numeric. All columns are filterable, and product is the default of three sort options.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Three ascending sorts are declared: "Por Produto" marked Default = true, then "Por
    /// Categoria" and "Por Estabelecimento".
    /// </summary>
    [Table("vw_ativoporproduto_locacoes", Schema = "nsview")]
    [YodaViewOrderBy("Por Produto", new string[] { "produto" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer, Default = true)]
    [YodaViewOrderBy("Por Categoria", new string[] { "categoria" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer)]
    [YodaViewOrderBy("Por Estabelecimento", new string[] { "estabelecimento" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer)]
    public class RelatorioAtivoProdutoEntity : YodaEntity
    {
        // The Guid id marked with Key is the row key for this report entity.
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
        /// produto
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Produto")]
        public String produto { get; set; }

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
