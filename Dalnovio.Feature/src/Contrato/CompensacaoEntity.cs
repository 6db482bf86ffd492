/*
 * Describes a compensation between two products, read from locacoes.compensacaopecassemelhantes.
 * Each product is joined so its especificacao can be shown. The class builds API payloads to
 * create or remove one record: the create payload copies the key, both product ids, the return
 * document id and the quantity, while the remove payload carries only the key.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.Produto;

namespace Dalnovio.Feature.Contrato
{
    /// <summary>
    /// The default ordering is by quantidade, and no direction is given here.
    /// </summary>
    [YodaViewOrderBy("Por Quantidade", new string[] { "quantidade" }, Default=true)]
    [Table("compensacaopecassemelhantes", Schema = "locacoes")]
    public class CompensacaoEntity : YodaEntity
    {

        [Key]
        public System.Guid compensacaopeca { get; set; }

        public Guid produtocompensado { get; set; }

        public Guid produtocompensador { get; set; }

        public Guid documentoretorno_id { get; set; }

        // Both navigations target ProdutoEntity, so each names its own foreign key column to tell
        // the compensated product from the compensating one.
        [ForeignKey("produtocompensado")]
        [YodaViewForeignKeyDisplay("Produto Compensado", "especificacao")]
        public virtual ProdutoEntity ProdutoCompensado { get; set; }

        [ForeignKey("produtocompensador")]
        [YodaViewForeignKeyDisplay("Produto Compensador", "especificacao")]
        public virtual ProdutoEntity ProdutoCompensador { get; set; }

        [YodaViewDisplay("Quantidade")]
        public double quantidade { get; set; }

        // Only the Guid and quantity columns are copied, not the navigation properties, so the
        // products need not be loaded before this call.
        public CompensacaoNovoAPI ParserToCompensacaoNovoAPI(){
            var compensacao = new CompensacaoNovoAPI();
            compensacao.compensacaopeca = this.compensacaopeca;
            compensacao.produtocompensado = this.produtocompensado;
            compensacao.produtocompensador = this.produtocompensador;
            compensacao.documentoretorno_id = this.documentoretorno_id;
            compensacao.quantidade = this.quantidade;
			return compensacao;
        }
 		public CompensacaoExcluirAPI ParserToCompensacaoExcluirAPI(){
            var compensacao = new CompensacaoExcluirAPI();
            compensacao.compensacaopeca = this.compensacaopeca;
            return compensacao;
        }
    }
}
