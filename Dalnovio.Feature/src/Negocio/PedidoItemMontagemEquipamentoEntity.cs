using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;


namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// Links one assembly item to one piece of equipment (objetoservicobase_id) and to a contract
    /// item. The class is internal, so it is used only inside this assembly.
    /// </summary>
    [Table("pedidos_itens_montagem_equipamentos" , Schema = "locacoes")]
    [YodaViewOrderBy("Número Série" , new[] { "objetoservicobase_id" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    internal class PedidoItemMontagemEquipamentoEntity : YodaEntity
    {
        [Key]
        public Guid item_montagem_equipamento { get; set; }

        public Guid item_montagem { get; set; }

        public Guid objetoservicobase_id { get; set; }

        public Guid itemcontrato { get; set; }

        // The displayed serial number comes from the joined asset; no join type is set here, so
        // the framework default applies.
        [ForeignKey("objetoservicobase_id")]
        [YodaViewForeignKeyDisplay("Equipamento", "numero_serie")]
        public virtual BaseAtivoEntity BaseAtivo { get; set; }

        #region Parsers

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o save na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto ItemMontagemEquipamentoNovoAPI</returns>
        public PedidoItemMontagemEquipamentoNovoAPI ParserToItemMontagemEquipamentoNovoAPI()
        {
            PedidoItemMontagemEquipamentoNovoAPI itemMontagemEquipamentoNovoAPI = new PedidoItemMontagemEquipamentoNovoAPI();

            // All four keys are copied as they are, so any left at Guid.Empty go out as
            // Guid.Empty.
            itemMontagemEquipamentoNovoAPI.item_montagem_equipamento = this.item_montagem_equipamento;
            itemMontagemEquipamentoNovoAPI.item_montagem = this.item_montagem;
            itemMontagemEquipamentoNovoAPI.objetoservicobase_id = this.objetoservicobase_id;
            itemMontagemEquipamentoNovoAPI.itemcontrato = this.itemcontrato;

            return itemMontagemEquipamentoNovoAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o alterar na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto ItemMontagemEquipamentoAlterarAPI</returns>
        public PedidoItemMontagemEquipamentoAlterarAPI ParserToItemMontagemEquipamentoAlterarAPI()
        {
            PedidoItemMontagemEquipamentoAlterarAPI itemMontagemEquipamentoAlterarAPI = new PedidoItemMontagemEquipamentoAlterarAPI();

            // The update sends the same fields as the create, so a row can be moved to another
            // assembly or another asset.
            itemMontagemEquipamentoAlterarAPI.item_montagem_equipamento = this.item_montagem_equipamento;
            itemMontagemEquipamentoAlterarAPI.item_montagem = this.item_montagem;
            itemMontagemEquipamentoAlterarAPI.objetoservicobase_id = this.objetoservicobase_id;
            itemMontagemEquipamentoAlterarAPI.itemcontrato = this.itemcontrato;

            return itemMontagemEquipamentoAlterarAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o excluir na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto ItemMontagemEquipamentoExcluirAPI</returns>
        public PedidoItemMontagemEquipamentoExcluirAPI ParserToItemMontagemEquipamentoExcluirAPI()
        {
            PedidoItemMontagemEquipamentoExcluirAPI itemMontagemEquipamentoExcluirAPI = new PedidoItemMontagemEquipamentoExcluirAPI();

            // Delete needs only its own key.
            itemMontagemEquipamentoExcluirAPI.item_montagem_equipamento = this.item_montagem_equipamento;

            return itemMontagemEquipamentoExcluirAPI;
        }

        #endregion
    }
}
