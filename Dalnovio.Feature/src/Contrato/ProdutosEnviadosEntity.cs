/*
 * Maps rows of the shipped-products view for a grid; it builds no API requests, and only
 * description, quantity and shipping date carry display attributes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// View of shipped products, newest first by default.
    /// </summary>
    [Table("vw_produtos_enviados", Schema = "locacoes")]
    [YodaViewOrderBy("Por Data", new[] { "data_envio" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]

    public class ProdutosEnviadosEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid envioproduto { get; set; }
        // Plain key of the shipping document, with no navigation property to load it.
        public Guid documentoenvio { get; set; }
        public string codigo { get; set; }
        [YodaViewDisplay("Descrição")]
        public string especificacao { get; set; }
        [YodaViewDisplay("Quantidade", DataType=YodaDataType.Numeric)]
        public double quantidade { get; set; }
        // Unlike EnvioProdutoEntity, no DataType is set for this date column.
        [YodaViewDisplay("Data de Envio")]
        public DateTime data_envio { get; set; }
        public string unidade { get; set; }
        // qtd_solic and quantidade come from the view; nothing here compares them.
        public double qtd_solic { get; set; }
        public double peso { get; set; }
    }
}
