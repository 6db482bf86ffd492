/*
 * Maps a part swapped during a product return, in locacoes.retornoprodutotrocapeca, linked to the
 * return, the product and the component. Lists default to ordering by quantity and join the
 * component with a left join, so rows without a matching component are still listed. The three
 * converters build the create, alter and delete payloads.
 */
using Dalnovio.Feature.Produto;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;
namespace Dalnovio.Feature.Contrato
{
    [Dalnovio.Framework.Yoda.YodaViewOrderBy("Por Quantidade", new string[] { "quantidade" }, Default = true)]
    [Table("retornoprodutotrocapeca", Schema = "locacoes")]
    public class RetornoProdutoTrocaPecaEntity : YodaEntity
    {
        [Key]
        public Guid retornoprodutotrocapeca { get; set; }

        public Guid retornoproduto_id { get; set; }

        public Guid produto_id { get; set; }

        public Guid componente_id { get; set; }

        [ForeignKey("componente_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Descrição", "descricao")]
        public virtual ComponenteEntity Componente { get; set; }

        [YodaViewDisplay("Quantidade")]
        public int quantidade { get; set; }

        public RetornoProdutoTrocaPecaNovoAPI ParserToRetornoProdutoTrocaPecaNovo()
        {
            return new RetornoProdutoTrocaPecaNovoAPI
            {
                retornoprodutotrocapeca = Guid.Empty,
                retornoproduto_id = this.retornoproduto_id,
                produto_id = this.produto_id,
                componente_id = this.componente_id,
                quantidade = this.quantidade,
            };
        }

        public RetornoProdutoTrocaPecaAlteraAPI ParserToRetornoProdutoTrocaPecaAltera()
        {
            return new RetornoProdutoTrocaPecaAlteraAPI
            {
                retornoprodutotrocapeca = this.retornoprodutotrocapeca,
                retornoproduto_id = this.retornoproduto_id,
                produto_id = this.produto_id,
                componente_id = this.componente_id,
                quantidade = this.quantidade,
            };
        }

        // Only the record's own key is sent for deletion.
        public RetornoProdutoTrocaPecaExcluiAPI ParserToRetornoProdutoTrocaPecaExclui()
        {
            return new RetornoProdutoTrocaPecaExcluiAPI
            {
                retornoprodutotrocapeca = this.retornoprodutotrocapeca,
            };
        }
    }
}
