/*
 * Maps rows of the servicos table in the servicos schema to billing item records that the
 * framework can list, sort and filter, ordered by the servico code ascending by default and
 * grouped by id as a service set. Two nullable foreign keys, classificacaofinanceira and produto,
 * each drive a left-joined navigation property whose code and description columns are shown next
 * to the item.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dalnovio.Feature.ItemFaturamento
{
    // -------------------------------------------------------------------
    // ATENÇÃO !!!! : AUTO-GERADO ~ Modificação irá ser sobreposta
    // -------------------------------------------------------------------
    [Table("servicos", Schema = "servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "servico" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaGroupMode(YodaGroupMode.Conjunto, "id", Conjunto = YodaTipoConjunto.Servico)]
    public class ItemFaturamentoEntity : YodaEntity
    {
        [Key]
        public System.Guid id { get; set; }
        // Nullable because the join below is a left join: an item with no classification still
        // appears, with empty classification columns.
        public Guid? classificacaofinanceira { get; set; }
        public Guid? produto { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text),
        YodaViewFiltered("")]
        public string servico { get; set; }

        [YodaViewDisplay("Descrição", DataType = YodaDataType.Text),
        YodaViewFiltered("")]
        public string descricao { get; set; }
        // Nullable, so a missing amount stays distinct from zero.
        public decimal? valor { get; set; }
        public int geracobranca { get; set; }


        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("classificacaofinanceira")]
        [YodaViewForeignKeyDisplay("Classificação Financeira", "codigo")]
        [YodaViewForeignKeyDisplay("Descrição da Classificação Financeira", "descricao")]
        public virtual Dalnovio.Feature.ClassificacaoFinanceira.ClassificacaoFinanceiraEntity ClassificacaoFinanceira { get; set; }

        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [ForeignKey("produto")]
        [YodaViewForeignKeyDisplay("Produto", "codigo")]
        public virtual Dalnovio.Feature.Produto.ProdutoEntity Produto { get; set; }


        
    }
}
