/*
 * Maps estoque.produtosenderecos rows, each linking one product to one stock location by Guid with
 * an optional padrao flag, and turns them into create, update and delete requests. The
 * LocalDeEstoque navigation left-joins on localdeestoque to show that location's codigo and nome,
 * while the product is held only as an id. Rows are listed by lastupdate ascending, oldest first.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    [YodaViewOrderByAttribute("Por Criação", new string[] {
                "lastupdate"}, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default=true)]
    [Table("produtosenderecos", Schema="estoque")]
    public class ProdutoEnderecoEntity : YodaEntity
    {
        [Key()]
        public System.Guid produtoendereco { get; set; }

        public System.Guid localdeestoque { get; set; }

        // There is no navigation property for produto, so this class does not join the product's
        // fields.
        public System.Guid produto { get; set; }

        // Has three states, true, false or null; the converters below pass the value through as
        // is, null included.
        [YodaViewDisplayAttribute("Padrão", DataType = YodaDataType.Boolean)]
        public System.Nullable<bool> padrao { get; set; }

        public System.DateTime lastupdate { get; set; }

        [ForeignKey("localdeestoque")]
        [YodaViewForeignKeyDisplayAttribute("Código", "codigo")]
        [YodaViewForeignKeyDisplayAttribute("Descrição", "nome")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual LocalDeEstoqueEntity LocalDeEstoque { get; set; }

        public ProdutoEnderecoNovoAPI ParserToProdutoEnderecoNovoAPI()
        {
            var produtoenderecoNovoAPI = new ProdutoEnderecoNovoAPI();

            // The three ids are turned into strings in Guid's default hyphenated form; lastupdate
            // is not sent.
            produtoenderecoNovoAPI.produtoendereco = this.produtoendereco.ToString();
            produtoenderecoNovoAPI.localdeestoque = this.localdeestoque.ToString();
            produtoenderecoNovoAPI.produto = this.produto.ToString();
            produtoenderecoNovoAPI.padrao = this.padrao;

            return produtoenderecoNovoAPI;
        }

        public ProdutoEnderecoAlterarAPI ParserToProdutoEnderecoAlterarAPI()
        {
            var produtoenderecoAlterarAPI = new ProdutoEnderecoAlterarAPI();

            produtoenderecoAlterarAPI.produtoendereco = this.produtoendereco.ToString();
            produtoenderecoAlterarAPI.localdeestoque = this.localdeestoque.ToString();
            produtoenderecoAlterarAPI.produto = this.produto.ToString();
            produtoenderecoAlterarAPI.padrao = this.padrao;

            return produtoenderecoAlterarAPI;
        }

        // Deletion needs only the produtoendereco key.
        public ProdutoEnderecoExcluirAPI ParserToProdutoEnderecoExcluirAPI()
        {
            var produtoenderecoExcluirAPI = new ProdutoEnderecoExcluirAPI();

            produtoenderecoExcluirAPI.produtoendereco = this.produtoendereco.ToString();

            return produtoenderecoExcluirAPI;
        }
    }
}
