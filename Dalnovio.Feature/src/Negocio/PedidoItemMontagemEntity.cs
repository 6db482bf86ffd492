/*
 * Represents an assembly item of an order, read from vw_pedidos_itens_montagem in the locacoes
 * schema and listed by default with the highest numero first. Besides the stored columns it
 * carries two unmapped members: ValorTotal, derived from quantidade and valor_unitario, and
 * itensmontagemfaturar, a list of item keys filled by the caller. The create, update and delete
 * parsers build payloads from the entity's own fields. The two billing parsers send the order key
 * documento with itensmontagemfaturar joined into one comma-separated string, so that list must be
 * set before either of them is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.ItemFaturamento;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    [Table("vw_pedidos_itens_montagem" , Schema = "locacoes")]
    [YodaGroupMode(YodaGroupMode.Estabelecimento, "id_estabelecimento")]
    [YodaViewOrderBy("Por Número" , new[] { "numero" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Data", new[] { "lastupdate" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = false)]
    [YodaViewOrderBy("Por Descrição", new[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = false)]

    public class PedidoItemMontagemEntity : YodaEntity
    {
        [Key]
        public Guid item_montagem { get; set; }

        public Guid documento { get; set; }

        [YodaViewDisplay("Número", DataType = YodaDataType.Integer)]
        [YodaViewFiltered("")]
        public Int32? numero { get; set; }

        // A left join keeps assembly items in the listing even when no billing item matches
        // itemfaturamento, so the Item de Faturamento column may be empty for them.
        [ForeignKey("itemfaturamento")]
        [YodaViewForeignKeyDisplay("Item de Faturamento", "servico")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual ItemFaturamentoEntity ItemFaturamento { get; set; }

        public Guid itemfaturamento { get; set; }

        [YodaViewDisplay("Quantidade", DataType = YodaDataType.Numeric)]
        [YodaViewFiltered("")]
        public decimal quantidade { get; set; }

        [YodaViewDisplay("Valor", DataType = YodaDataType.Numeric)]
        [YodaViewFiltered("")]
        public decimal valor_unitario { get; set; }

        [YodaViewDisplay("Faturado?", DataType = YodaDataType.Boolean)]
        [YodaViewFiltered("")]
        public Boolean faturado { get; set; }

        [YodaViewDisplay("Origem", DataType = YodaDataType.Text)]
        public TipoOrigemItemMontagem origem { get; set; }

        public Guid? documentoitem { get; set; }

        public Guid? contrato { get; set; }

        /// <summary>
        /// Armazena o valor_unitario * quantidade
        /// </summary>
        [NotMapped]
        [YodaViewDisplay("Valor Total", DataType = YodaDataType.Numeric)]
        public decimal ValorTotal
        {
            get
            {
                // Computed on every read and never stored: for quantidade 3 and valor_unitario
                // 12.50 it returns 37.50.
                return this.quantidade * this.valor_unitario;
            }
        }

        /// <summary>
        /// Utilizada para fazer a transfereincia de somente algumas montagens no faturamento/cobranca do contrato, ela passa quais sao as montagens que enviar para OS/RPS 
        /// </summary>
        [NotMapped]
        public List<Guid> itensmontagemfaturar { get; set; }

        [YodaViewDisplay("Descrição", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String descricao { get; set; }

        [YodaViewDisplay("Pedido", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String numero_pedido { get; set; }

        [YodaViewDisplay("Contrato", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String codigo_contrato { get; set; }

        // lastupdate backs the Por Data ordering, which sorts the newest first.
        public DateTime? lastupdate { get; set; }

        // Starting quantidade at 1 makes a new item's ValorTotal equal its unit price until a
        // quantity is entered.
        public PedidoItemMontagemEntity()
        {
            this.quantidade = decimal.One;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o save na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto ItemMontagemNovoAPI</returns>
        public PedidoItemMontagemNovoAPI ParserToItemMontagemNovoAPI()
        {
            // Only these seven fields reach the create payload; display columns such as numero,
            // faturado, origem, numero_pedido and codigo_contrato are not sent.
            PedidoItemMontagemNovoAPI itemMontagemNovoAPI = new PedidoItemMontagemNovoAPI();
            itemMontagemNovoAPI.item_montagem = this.item_montagem;
            itemMontagemNovoAPI.valor_unitario = this.valor_unitario;
            itemMontagemNovoAPI.quantidade = this.quantidade;
            itemMontagemNovoAPI.documento = this.documento;
            itemMontagemNovoAPI.descricao = this.descricao;
            itemMontagemNovoAPI.itemfaturamento = this.itemfaturamento;
            itemMontagemNovoAPI.documentoitem = this.documentoitem;
            return itemMontagemNovoAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o alterar na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto ItemMontagemAlterarAPI</returns>
        public PedidoItemMontagemAlterarAPI ParserToItemMontagemAlterarAPI()
        {
            // Same seven fields as the create payload, with item_montagem naming the item to
            // change.
            PedidoItemMontagemAlterarAPI itemMontagemAlterarAPI = new PedidoItemMontagemAlterarAPI();
            itemMontagemAlterarAPI.item_montagem = this.item_montagem;
            itemMontagemAlterarAPI.valor_unitario = this.valor_unitario;
            itemMontagemAlterarAPI.quantidade = this.quantidade;
            itemMontagemAlterarAPI.documento = this.documento;
            itemMontagemAlterarAPI.descricao = this.descricao;
            itemMontagemAlterarAPI.itemfaturamento = this.itemfaturamento;
            itemMontagemAlterarAPI.documentoitem = this.documentoitem;
            return itemMontagemAlterarAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o excluir na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto ItemMontagemExcluirAPI</returns>
        public PedidoItemMontagemExcluirAPI ParserToItemMontagemExcluirAPI()
        {
            // Deletion needs only the key item_montagem.
            PedidoItemMontagemExcluirAPI itemMontagemExcluirAPI = new PedidoItemMontagemExcluirAPI();
            itemMontagemExcluirAPI.item_montagem = this.item_montagem;

            return itemMontagemExcluirAPI;
        }

        public OrdemServico.OrdemServicoFaturaItemMontagemAPI ParserToItemMontagemFaturaAPI()
        {
            OrdemServico.OrdemServicoFaturaItemMontagemAPI diponibilidadeFaturarOsApi = new OrdemServico.OrdemServicoFaturaItemMontagemAPI();

            // The order key documento goes out as pedido; the entity's own key item_montagem is
            // not part of this payload.
            diponibilidadeFaturarOsApi.pedido = this.documento;
            // String.Join throws ArgumentNullException when itensmontagemfaturar is null; an empty
            // list yields an empty string, and two keys yield "guid1,guid2" with no spaces.
            diponibilidadeFaturarOsApi.itensmontagemfaturar = String.Join(",", itensmontagemfaturar);

            return diponibilidadeFaturarOsApi;
        }

        // Builds the RPS payload the same way as ParserToItemMontagemFaturaAPI, from documento and
        // the comma-joined itensmontagemfaturar, so the same null rule applies.
        public RPSItemMontagemAPI ParserToItemMontagemRPSAPI()
        {
            RPSItemMontagemAPI fatura = new RPSItemMontagemAPI();

            fatura.pedido = this.documento;
            fatura.itensmontagemfaturar = String.Join(",", itensmontagemfaturar);

            return fatura;
        }

    }
}
