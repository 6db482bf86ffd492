/*
 * Describes rows from the retorna_saldo_disponivel_ativo_v2 function in schema locacoes, keyed by
 * categoriadeproduto and showing the available quantity for each code and description.
 * categoriasuperior is the tree parent against that key, so a row nests under the row whose
 * categoriadeproduto matches. produto, itemfaturamento and oferta are optional ids with no display
 * attribute.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
    [Table("retorna_saldo_disponivel_ativo_v2( PARAM1 )", Schema = "locacoes")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    public class SaldoDisponivelEntity : YodaEntity
    {
        [Key]
        public Guid categoriadeproduto { get; set; }
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered()]
        public string codigo { get; set; }
        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered()]
        public string descricao { get; set; }
        [YodaViewDisplay("Quantidade disponível", DataType = YodaDataType.Integer)]
        public int quantidade { get; set; }

        [YodaViewTreeParent("categoriadeproduto")]
        public Guid? categoriasuperior { get; set; }

        public Guid? produto { get; set; }

        public Guid? itemfaturamento { get; set; }

        public Guid? oferta { get; set; }

    }
}
