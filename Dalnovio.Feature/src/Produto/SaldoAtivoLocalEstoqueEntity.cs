/*
 * Describes rows returned by the retorna_saldo_ativo_localdeestoque function in schema locacoes,
 * with a codigo, a descricao and an integer quantidade, filterable by code and description. pai is
 * the tree parent pointing at the string id key, so rows nest under the row whose id matches. No
 * API converters are defined.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
    [Table("retorna_saldo_ativo_localdeestoque( PARAM1 )", Schema = "locacoes")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    public class SaldoAtivoLocalEstoqueEntity : YodaEntity
    {
        [Key]
        public string id { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered()]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered()]
        public string descricao { get; set; }

        [YodaViewDisplay("Quantidade", DataType = YodaDataType.Integer)]
        public int quantidade { get; set; }

        [YodaViewTreeParent("id")]
        public string pai { get; set; }
    }
}
