/*
 * Maps the nsview.vw_AtivoPorNumeroSerie_locacoes view used by AtivoPorNumeroSerieViewBrowser.
 * Each row has establishment, category, product, serial number, client, pessoafisica and situation
 * text columns, all filterable and displayed. Unlike the category and product report entities, it
 * has no quantity column. Three sort options are declared, with product as the default.
 */
using System;
using Dalnovio.Framework.Yoda;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Sorts are "Por Produto" (default), "Por Categoria" and "Por Estabelecimento", all ascending.
    /// The browser's establishment condition targets the same estabelecimento column listed here.
    /// </summary>
    [Table("vw_AtivoPorNumeroSerie_locacoes", Schema = "nsview")]
    [YodaViewOrderBy("Por Produto", new string[] { "produto" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer, Default = true)]
    [YodaViewOrderBy("Por Categoria", new string[] { "categoria" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer)]
    [YodaViewOrderBy("Por Estabelecimento", new string[] { "estabelecimento" }, YodaViewOrderByDirection.Asc, YodaDataType.Integer)]
    public class RelatorioAtivoEntity : YodaEntity
    {
        // The Guid id marked with Key is the row identity the framework reads from the view.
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
        public string produto { get; set; }

        /// <summary>
        /// número de série
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Número de Série")]
        public String numero_serie { get; set; }

        /// <summary>
        /// cliente
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Cliente")]
        public String cliente { get; set; }

        /// <summary>
        /// pessoa física
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Pessoa Física")]
        public String pessoafisica { get; set; }

        /// <summary>
        /// situação
        /// </summary>
        [YodaViewFiltered("")]
        [YodaViewDisplay("Situação")]
        public string situacao { get; set; }


    }
}
