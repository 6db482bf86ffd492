/*
 * Maps one item row of estoque.ra_itens for an order, joins its product, unit, stock location and
 * asset for display, and turns itself into the API object used to change the item. Quantities and
 * unit value start at zero instead of null. The conversion mixes values from the entity with the
 * user of the current database session.
 */
using Dalnovio.API;
using Dalnovio.Common.Database;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemExpedicao
{
    [Table("ra_itens", Schema = "estoque")]
    [YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class OrdemExpedicaoItemEntity : YodaEntity
    {
        [Key]
        public Guid ra_item { get; set; }
        public Guid ra { get; set; }
        public Guid item { get; set; }
        public SituacaoOrdemExpedicaoItem status { get; set; }
        public DateTime lastupdate { get; set; }
        public Guid? localdeestoque { get; set; }
        public double? quantidade_diferenca { get; set; }
        public Guid unidade { get; set; }
        public Guid? objetoservicobase { get; set; }
        public Guid? ordemservicoobjetoservico { get; set; }
        [YodaViewDisplay("Volume")]
        public int? volume { get; set; }
        public Guid? movimento { get; set; }
        public bool? painelmanutencao { get; set; }

        // Every join here is a left join, so an item whose product, unit, location or asset row is
        // missing still appears, with empty display columns.
        [ForeignKey("item")]
        [YodaViewForeignKeyDisplay("Código", "item")]
        [YodaViewForeignKeyDisplay("Descrição", "especificacao")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual ItemEntity Item { get; set; }

        [ForeignKey("unidade")]
        [YodaViewForeignKeyDisplay("Unidade", "codigo")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual UnidadeEntity Unidade { get; set; }
        [ForeignKey("localdeestoque")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual LocalDeEstoqueEntity LocalDeEstoque { get; set; }

        [ForeignKey("objetoservicobase")]
        [YodaViewForeignKeyDisplay("Num. Série", "numero_serie")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual BaseAtivoEntity Ativo { get; set; }
        [YodaViewDisplay("Vlr. Unitário", DataType = YodaDataType.Numeric)]
        public double? valor_base { get; set; }
        [YodaViewDisplay("Qtd. Requisitada")]
        public double? quantidade_requisitada { get; set; }

        // The nullable quantities and unit value start at 0 rather than null, so a new item shows
        // zeros in the grid and sums over them have no null to skip.
        public OrdemExpedicaoItemEntity() : base()
        {
            this.quantidade_requisitada = 0;
            this.valor_base = 0;
            this.quantidade_diferenca = 0;
        }

        // Copies the item's keys, status, equipment, movement and panel flag into an
        // OrdemExpedicaoItemAlterarAPI; no quantity, unit or location is copied.
        public OrdemExpedicaoItemAlterarAPI ParserToOrdemExpedicaoItemAlterarAPI()
        {
            OrdemExpedicaoItemAlterarAPI obj = new OrdemExpedicaoItemAlterarAPI();
            obj.ra_item = this.ra_item;
            obj.ra = this.ra;
            obj.status = this.status;
            // The user is not stored on the item; it is read from the database session at the
            // moment of conversion, so it names whoever is logged in then.
            obj.usuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Id;
            // The base service object of the item is sent under the API's equipamento field.
            obj.equipamento = this.objetoservicobase;
            obj.movimento = this.movimento;
            // A null panel flag is sent as false.
            obj.painelmanutencao = this.painelmanutencao.GetValueOrDefault();
            return obj;
        }

        // Builds a new OrdemExpedicaoExcluirAPI; no value of this item is copied into it.
        public OrdemExpedicaoExcluirAPI ParserToOrdemExpedicaoItemExcluirAPI()
        {
            OrdemExpedicaoExcluirAPI obj = new OrdemExpedicaoExcluirAPI();
            return obj;
        }

    }
}
