/*
 * Maps a product return line in locacoes.retornoproduto, linked to its return document, the
 * product, the contract product item, an optional damage reason and a destination stock location.
 * Lists default to ordering by return date. Three converters turn the entity into the payloads for
 * creating, altering and deleting a return; the create payload carries the most fields, the alter
 * payload drops the inutilizado, troca_peca and transformacao flags, and the delete payload
 * carries only the two identifying ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.Produto;
using Newtonsoft.Json;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    [YodaViewOrderBy("Por Data", new String[] { "dataretorno" }, Default = true)]
        [Table("retornoproduto", Schema = "locacoes")]
        public class RetornoProdutoEntity : YodaEntity
        {
            [Key]
            public System.Guid retornoproduto { get; set; }

            public System.Guid documentoretorno_id { get; set; }
            public System.Guid produto_id { get; set; }

            [ForeignKey("produto_id")]
            [YodaViewForeignKeyDisplay("Produto", "codigo")]
            [YodaViewForeignKeyDisplay("Descrição", "especificacao")]
            public virtual ProdutoEntity Produto { get; set; }
            [YodaViewDisplay("Quantidade", DataType = YodaDataType.Numeric)]
            public Double quantidade { get; set; }
            [YodaViewDisplay("Data", DataType = YodaDataType.Date)]
            public DateTime? dataretorno { get; set; }
            public Boolean inutilizado { get; set; }
            public Boolean troca_peca { get; set; }
            public Boolean transformacao { get; set; }
            public Double qtd_perda { get; set; }
            public bool cobra_manutencao { get; set; }

            [ForeignKey("documentoretorno_id")]
            public virtual DocumentoRetornoEntity DocumentoRetorno { get; set; }

            public System.Guid documentoitem_id { get; set; }
            // Nullable because a return need not have a damage reason.
            public System.Guid? motivodano_id { get; set; }
            public System.Guid estoque_destino_id { get; set; }

            [ForeignKey("documentoitem_id")]
            public virtual ContratoProdutoEntity ContratoProduto { get; set; }

            [ForeignKey("motivodano_id")]
            public virtual MotivoDanoEntity MotivoDano { get; set; }

            [ForeignKey("estoque_destino_id")]
            public virtual LocalDeEstoqueEntity LocalDeEstoque { get; set; }

            // Not persisted by the mapping, but copied into the create and alter payloads, so
            // callers must set it before converting.
            [NotMapped]
            public Guid usuario_id { get; set; }

        public RetornoProdutoEntity() : base()
        {
            // New returns default to today's date at midnight.
            this.dataretorno = DateTime.Today;
        }

        public RetornoProdutoNovoAPI ParserToRetornoProdutoNovoAPI()
        {
            return new RetornoProdutoNovoAPI
            {
                retornoproduto = this.retornoproduto,
                documentoretorno_id = this.documentoretorno_id,
                produto_id = this.produto_id,
                dataretorno = this.dataretorno,
                quantidade = this.quantidade,
                inutilizado = this.inutilizado,
                troca_peca = this.troca_peca,
                transformacao = this.transformacao,
                qtd_perda = this.qtd_perda,
                cobra_manutencao = this.cobra_manutencao,
                documentoitem_id = this.documentoitem_id,
                motivodano_id = this.motivodano_id == System.Guid.Empty ? (System.Guid?)null : this.motivodano_id,
                estoque_destino_id = this.estoque_destino_id,
                usuario_id = this.usuario_id,
            };
        }

        // Unlike the create payload, this one leaves out inutilizado, troca_peca and
        // transformacao, so changes to those flags are not sent on alteration.
        public RetornoProdutoAlterarAPI ParserToRetornoProdutoAlterarAPI()
        {
            return new RetornoProdutoAlterarAPI
            {
                retornoproduto = this.retornoproduto,
                documentoretorno_id = this.documentoretorno_id,
                produto_id = this.produto_id,
                dataretorno = this.dataretorno,
                quantidade = this.quantidade,
                qtd_perda = this.qtd_perda,
                cobra_manutencao = this.cobra_manutencao,
                documentoitem_id = this.documentoitem_id,
                motivodano_id = this.motivodano_id == System.Guid.Empty ? (System.Guid?)null : this.motivodano_id,
                estoque_destino_id = this.estoque_destino_id,
                usuario_id = this.usuario_id,
            };
        }

        // Only the return id and its document id are sent for deletion.
        public RetornoProdutoExcluirAPI ParserToRetornoProdutoExcluirAPI()
        {
            return new RetornoProdutoExcluirAPI
            {
                retornoproduto = this.retornoproduto,
                documentoretorno_id = this.documentoretorno_id,
            };
        }
    }
}
