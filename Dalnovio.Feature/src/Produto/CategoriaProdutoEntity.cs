/*
 * Maps product categories to the categoriasdeprodutos table in the estoque schema. It groups them
 * by business group, orders them by codigo and links each to an optional parent category.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Negocio;

namespace Dalnovio.Feature.Produto
{
    [Table("categoriasdeprodutos", Schema="estoque")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaGroupMode(Dalnovio.Framework.Yoda.YodaGroupMode.GrupoEmpresarial, "id_grupo_empresarial")]
    public partial class CategoriaProdutoEntity: YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            [Description("codigo")] Codigo,
            [Description("descricao")] Descricao
        }

        [Key]
        public Guid categoriadeproduto { get; set; }

        [YodaViewDisplay("Código", DataType=YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        // Self-reference: categoriasuperior points at another row's categoriadeproduto, and null
        // means a top-level category. The left join on CategoriaDeProdutoSuperior keeps those
        // top-level rows listed.
        [YodaViewTreeParent("categoriadeproduto")]
        public Guid? categoriasuperior { get; set; }

        // locacao, sigla and completarcodigoproduto are not shown in the listing. Only the last
        // two are sent by the request conversions.
        public bool locacao { get; set; }

        public bool completarcodigoproduto { get; set; }

        public string sigla { get; set; }

        [ForeignKey("categoriasuperior")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        public virtual CategoriaProdutoEntity CategoriaDeProdutoSuperior { get; set; }
    }
}
