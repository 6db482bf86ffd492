/*
 * Represents one link between an assembly item (id_item_montagem) and a proposal contract item
 * (id_propostaitemcontrato). It is read from vw_itens_da_montagem in the locacoes schema together
 * with display text for the item, its code and its serial number. The view can list the rows by
 * item or by serial number, and the only payload this class builds is the delete one.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    [Table("vw_itens_da_montagem" , Schema = "locacoes")]
    [YodaViewOrderBy("Por Item" , new[] { "item_da_montagem" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Número de Série" , new[] { "numero_serie" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    internal class PedidoItemMontagemPropostaItemContratoEntity : YodaEntity
    {
        [Key]
        public Guid montagem_propostaitemcontrato { get; set; }

        public Guid id_item_montagem { get; set; }

        public Guid id_propostaitemcontrato { get; set; }

        [YodaViewDisplay("Item" , DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String item_da_montagem { get; set; }

        [YodaViewDisplay("Código" , DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String codigo { get; set; }

        [YodaViewDisplay("Número de Série" , DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String numero_serie { get; set; }

        public Guid? documento { get; set; }

        public Guid? contrato { get; set; }

        #region  parsers

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o excluir na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto ItemMontagemPropostaItemContratoExcluirAPI</returns>
        public PedidoItemMontagemPropostaItemContratoExcluirAPI ParserToItemMontagemPropostaItemContratoExcluirAPI()
        {
            // Removing a link sends just its own key montagem_propostaitemcontrato; the linked
            // assembly item and contract item keys are not included.
            PedidoItemMontagemPropostaItemContratoExcluirAPI itemMontagemPropostaItemContratoExcluirAPI = new PedidoItemMontagemPropostaItemContratoExcluirAPI();

            itemMontagemPropostaItemContratoExcluirAPI.montagem_propostaitemcontrato = this.montagem_propostaitemcontrato;

            return itemMontagemPropostaItemContratoExcluirAPI;
        }
        #endregion

    }
}
