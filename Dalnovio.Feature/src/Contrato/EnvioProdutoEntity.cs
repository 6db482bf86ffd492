/*
 * Maps one product shipment row of locacoes.enviosprodutos, which links a shipping document, a
 * product, a source stock location and a contract product item. It also turns that row into
 * request objects for creating, changing or deleting the shipment. The three Parser methods read
 * only the entity's scalar fields and never copy navigation properties, so Produto, LocalDeEstoque
 * and ContratoProduto need not be loaded before converting.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// The default list order is data_envio descending, so the newest shipments come first.
    /// </summary>
    [Table("enviosprodutos", Schema = "locacoes")]
    [YodaViewOrderBy("Por Data", new[] { "data_envio" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]

    public class EnvioProdutoEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid envioproduto { get; set; }
        public Guid documentoenvio_id { get; set; }
        public Guid produto_id { get; set; }
        // Produto is resolved through produto_id, and the two display attributes name the
        // product's codigo and especificacao fields with the labels Produto and Descrição.
        [ForeignKey("produto_id")]
        [YodaViewForeignKeyDisplay("Produto", "codigo")]
        [YodaViewForeignKeyDisplay("Descrição", "especificacao")]

        public virtual Dalnovio.Feature.Produto.ProdutoEntity Produto { get; set; }
        [YodaViewDisplay("Quantidade", DataType=YodaDataType.Numeric)]
        public double quantidade { get; set; }
        [YodaViewDisplay("Data de Envio", DataType=YodaDataType.Date)]
        public DateTime data_envio { get; set; }
        public Guid estoque_origem_id { get; set; }
        [ForeignKey("estoque_origem_id")]
        public virtual Dalnovio.Feature.Produto.LocalDeEstoqueEntity LocalDeEstoque { get; set; }
        public Guid documentoitem_id { get; set; }
        [ForeignKey("documentoitem_id")]
        public virtual ContratoProdutoEntity ContratoProduto { get; set; }
        // A new instance starts with data_envio set to the current local time, so a shipment built
        // in code is dated now unless the caller assigns another value afterwards.
        public EnvioProdutoEntity()
        {
            this.data_envio = DateTime.Now;
        }

        // The create request gets the same seven fields as the change request, including the key
        // envioproduto, so both carry the full scalar state of the shipment.
        public EnvioProdutoNovoAPI ParserToEnvioProdutoNovoAPI()
        {
            var x = new EnvioProdutoNovoAPI();

            x.envioproduto = this.envioproduto;
            x.documentoenvio_id = this.documentoenvio_id;
            x.quantidade = this.quantidade;
            x.estoque_origem_id = this.estoque_origem_id;
            x.produto_id = this.produto_id;
            x.data_envio = this.data_envio;
            x.documentoitem_id = this.documentoitem_id;

            return x;
        }

        public EnvioProdutoAlterarAPI ParserToEnvioProdutoAlterarAPI()
        {
            var x = new EnvioProdutoAlterarAPI();

            x.envioproduto = this.envioproduto;
            x.documentoenvio_id = this.documentoenvio_id;
            x.quantidade = this.quantidade;
            x.estoque_origem_id = this.estoque_origem_id;
            x.produto_id = this.produto_id;
            x.data_envio = this.data_envio;
            x.documentoitem_id = this.documentoitem_id;

            return x;
        }

        // A deletion needs only the key, so only envioproduto is copied and every other request
        // field keeps its default.
        public EnvioProdutoExcluirAPI ParserToEnvioProdutoExcluirAPI()
        {
            var x = new EnvioProdutoExcluirAPI();

            x.envioproduto = this.envioproduto;

            return x;
        }
    }
}
