/*
 * Maps locacoes.vw_saldo_produtos_locacoes rows; each holds an integer saldo for one product at
 * one stock location of one establishment, plus the location and establishment names for display.
 * The three Key columns form a composite key in Column order estabelecimento, localdeestoque,
 * item_produto, so each combination identifies one row.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    /// <summary>
    /// Both sorts use the Guid id columns, not the name columns, so the order follows ids rather
    /// than names.
    /// </summary>
    [YodaViewOrderByAttribute("Por Estabelecimento", new string[] {
                "estabelecimento"}, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default=true)]
    [YodaViewOrderByAttribute("Por Local de Estoque", new string[] {
                "localdeestoque"}, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    [Table("vw_saldo_produtos_locacoes", Schema="locacoes")]
    public class SaldoProdutoEntity : YodaEntity
    {
        [Key()]
        [Column(Order = 0)]
        public System.Guid estabelecimento { get; set; }

        [Key()]
        [Column(Order = 1)]
        public System.Guid localdeestoque { get; set; }

        [Key()]
        [Column(Order = 2)]
        public System.Guid item_produto { get; set; }

        [YodaViewDisplayAttribute("Local de Estoque")]
        [YodaViewFilteredAttribute("")]
        public string localestoque_nome { get; set; }

        [YodaViewDisplayAttribute("Estabelecimento")]
        [YodaViewFilteredAttribute("")]
        [YodaViewGroupAttribute("")]
        public string estabelecimento_nome { get; set; }

        [YodaViewDisplayAttribute("Quantidade", DataType=YodaDataType.Integer)]
        public int saldo { get; set; }

        public bool externo { get; set; }
    }
}
