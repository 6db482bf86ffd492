/*
 * Maps estoque.produtos rows, keyed by the produto Guid, with code, description, NCM code, price,
 * weights, the locacao and controlaativolocacao flags and optional links to category, tax figure
 * and unit, and turns them into create, update and delete requests. Navigations left-join those
 * links, two of them over the same categoriadeproduto column, and Ncm joins the tipi text to the
 * string key of NcmEntity. The create and update converters fill identical fields, always set
 * geraroferta to true and take entidadecompartilhadora from GetEntidadeCompartilhadora; delete
 * sends only the key.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    [YodaGroupMode(YodaGroupMode.Conjunto, "produto", Conjunto=YodaTipoConjunto.Produto)]
    [YodaViewOrderByAttribute("Por Código", new string[] {
                "codigo"}, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default=true)]
    [YodaViewOrderByAttribute("Por Descrição", new string[] {
                "especificacao"}, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    [Table("produtos", Schema="estoque")]
    public class ProdutoEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("especificacao")] Especificacao
        }

        [Key()]
        public System.Guid produto { get; set; }

        [YodaViewDisplayAttribute("Código", DataType=YodaDataType.Text)]
        [YodaViewFilteredAttribute("")]
        public string codigo { get; set; }

        [YodaViewDisplayAttribute("Descrição")]
        [YodaViewFilteredAttribute("")]
        public string especificacao { get; set; }

        [YodaViewDisplayAttribute("NCM")]
        [YodaViewFilteredAttribute("")]
        public string tipi { get; set; }

        public System.Nullable<System.Guid> categoriadeproduto { get; set; }

        public System.Nullable<System.Guid> figuratributaria { get; set; }

        public System.Nullable<System.Guid> unidadedemedida { get; set; }

        public double precovenda { get; set; }

        public bool locacao { get; set; }

        public Nullable<double> volume_pesobruto { get; set; }

        public Nullable<double> volume_pesoliquido { get; set; }

        public Nullable<double> valor_indenizacao { get; set; }

        public Nullable<bool> controlaativolocacao { get; set; }

        // especificacaotecnica and locacao are read from the table, but neither converter below
        // copies them.
        public string especificacaotecnica { get; set; }

        [NotMapped()]
        public bool controlaativolocacao_calc
        {
            get
            {
                // Equals(object, object) sees the boxed empty Nullable as null, so the Value
                // access on the right runs only when a value is present and cannot throw.
                return !Equals(this.controlaativolocacao, null) && this.controlaativolocacao.Value;
            }
            set
            {
                this.controlaativolocacao = value;
            }
        }

        // Not mapped and not initialized by the constructor, so the list is null until something
        // assigns it.
        [NotMapped()]
        public virtual List<AtributoEntity> Atributos { get; set; }

        [ForeignKey("categoriadeproduto")]
        [YodaViewForeignKeyDisplayAttribute("Categoria", "descricao")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual CategoriaProdutoEntity CategoriaProduto { get; set; }

        // Uses the same categoriadeproduto column as CategoriaProduto, giving a second view of the
        // same category through CategoriaProdutoAnaliticoEntity under the same Categoria label.
        [ForeignKey("categoriadeproduto")]
        [YodaViewForeignKeyDisplayAttribute("Categoria", "descricao")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual CategoriaProdutoAnaliticoEntity CategoriaProdutoAnalitico { get; set; }

        // Joins on the string tipi column, so the NCM row is found by its code text rather than by
        // a Guid.
        [ForeignKey("tipi")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual NcmEntity Ncm { get; set; }

        [ForeignKey("figuratributaria")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual FiguraTributariaEntity FiguraTributaria { get; set; }
        
        [ForeignKey("unidadedemedida")]
        [YodaViewJoinTypeAttribute(JoinType=YodaJoinType.Left)]
        public virtual UnidadeEntity Unidade { get; set; }

        public ProdutoEntity()
        {
            // Starts the flag at false instead of null, so a new product is sent with an explicit
            // false unless it is changed.
            this.controlaativolocacao = false;
        }

        public ProdutoNovoAPI ParserToProdutoNovoAPI()
        {
            var produtoNovoAPI = new ProdutoNovoAPI();
            
            produtoNovoAPI.produto = this.produto.ToString();
            produtoNovoAPI.codigo = this.codigo;
            produtoNovoAPI.especificacao = this.especificacao;
            produtoNovoAPI.tipi = this.tipi;
            // A nullable Guid without a value prints as an empty string rather than null, here and
            // for figuratributaria and unidadedemedida.
            produtoNovoAPI.categoriadeproduto = this.categoriadeproduto.ToString();
            produtoNovoAPI.geraroferta = true;
            produtoNovoAPI.entidadecompartilhadora = this.GetEntidadeCompartilhadora<ProdutoEntity>();
            produtoNovoAPI.figuratributaria = figuratributaria.ToString();
            produtoNovoAPI.unidade = unidadedemedida.ToString();
            produtoNovoAPI.precovenda = precovenda;
            produtoNovoAPI.volume_pesobruto = volume_pesobruto;
            produtoNovoAPI.volume_pesoliquido = volume_pesoliquido;
            produtoNovoAPI.valor_indenizacao = valor_indenizacao;
            // The raw nullable flag is sent, not controlaativolocacao_calc, so a null loaded from
            // the database stays null.
            produtoNovoAPI.controlaativolocacao = controlaativolocacao;
            return produtoNovoAPI;
        }

        // Fills the same fields as ParserToProdutoNovoAPI, with the same fixed geraroferta, so
        // adding a field means changing both.
        public ProdutoAlterarAPI ParserToProdutoAlterarAPI()
        {
            var produtoNovoAPI = new ProdutoAlterarAPI();

            produtoNovoAPI.produto = this.produto.ToString();
            produtoNovoAPI.codigo = this.codigo;
            produtoNovoAPI.especificacao = this.especificacao;
            produtoNovoAPI.tipi = this.tipi;
            produtoNovoAPI.categoriadeproduto = this.categoriadeproduto.ToString();
            produtoNovoAPI.geraroferta = true;
            produtoNovoAPI.entidadecompartilhadora = this.GetEntidadeCompartilhadora<ProdutoEntity>();
            produtoNovoAPI.figuratributaria = figuratributaria.ToString();
            produtoNovoAPI.unidade = unidadedemedida.ToString();
            produtoNovoAPI.precovenda = precovenda;
            produtoNovoAPI.volume_pesobruto = volume_pesobruto;
            produtoNovoAPI.volume_pesoliquido = volume_pesoliquido;
            produtoNovoAPI.valor_indenizacao = valor_indenizacao;
            produtoNovoAPI.controlaativolocacao = controlaativolocacao;
            return produtoNovoAPI;
        }

        public ProdutoExcluirAPI ParserToProdutoExcluirAPI()
        {
            var produtoNovoAPI = new ProdutoExcluirAPI();

            produtoNovoAPI.produto = this.produto.ToString();

            return produtoNovoAPI;
        }

    }
}
