/*
 * Describes rows returned by the retorna_saldo_ativo function in schema locacoes, each with a
 * codigo, a descricao and an integer quantidade, filterable by code and description. pai is marked
 * as the tree parent against the string id key, so rows can nest under one another. Unlike the
 * editable entities, this class has no API converters.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
    [Table("retorna_saldo_ativo( PARAM1 )", Schema = "locacoes")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    public class SaldoAtivoEntity : YodaEntity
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
