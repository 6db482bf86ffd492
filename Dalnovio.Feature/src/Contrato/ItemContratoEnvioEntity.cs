/*
 * Maps contract item rows of financas.itenscontratos for shipment lists, ordered by lastupdate
 * ascending. The product description is taken from the billing item named by servico. The only
 * conversion builds a deletion request that carries just the item key.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Framework.Yoda;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Contrato
{
    [Table("itenscontratos", Schema = "financas")]
    [YodaViewOrderBy("Por Data", new[] { "lastupdate" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ItemContratoEnvioEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid itemcontrato { get; set; }
        public Guid contrato { get; set; }
        public string codigo { get; set; }

        // The Produto link goes through servico, not through a field named produto, and it
        // requests an inner join.
        [ForeignKey("servico")]
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        [YodaViewForeignKeyDisplay("Produto", "descricao")]
        public ItemFaturamentoEntity Produto { get; set; }

        [YodaViewDisplay("Quantidade", DataType = YodaDataType.Numeric)]
        public double quantidade { get; set; }

        [YodaViewDisplay("Data", DataType = YodaDataType.DateTime)]
        public DateTime lastupdate { get; set; }
        public string observacao { get; set; }
        public Guid servico { get; set; }

        /// <summary>
        /// Parseia a entidade atual em uma instancia de ItemPorCategoriaExcluirAPI.
        /// </summary>
        /// <returns></returns>
        public ItemPorCategoriaExcluirAPI ParserToItemPorCategoriaExcluirAPI()
        {
            // Only itemcontrato is set, so every other field of the deletion request keeps its
            // default.
            var x = new ItemPorCategoriaExcluirAPI();

            x.itemcontrato = itemcontrato;

            return x;
        }
    }
}
