/*
 * Describes product categories listed with an available quantity and a value. They are ordered by
 * codigo and arranged as a tree by categoriasuperior.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    [Table("retorna_saldo_disponivel_ativo( PARAM1, PARAM2 )", Schema = "locacoes")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public partial class CategoriaProdutoAtivoEntity: YodaEntity
    {
        // Rows come from a call rather than a plain table: the mapped name passes the two tokens
        // PARAM1 and PARAM2 as arguments. Each row is keyed by its category.
        [Key]
        public Guid categoriadeproduto { get; set; }

        [YodaViewDisplay("Código", DataType=YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        [YodaViewDisplay("Quantidade disponível", DataType=YodaDataType.Integer)]
        public int quantidade { get; set; }

        [YodaViewDisplay("Valor", DataType=YodaDataType.Numeric)]
        public decimal valor { get; set; }

        // A null categoriasuperior marks a top-level category in the tree.
        [YodaViewTreeParent("categoriadeproduto")]
        public Guid? categoriasuperior { get; set; }
        public Guid? produto { get; set; }
        public Guid? itemfaturamento { get; set; }
        public Guid? oferta { get; set; }
        public Guid? tabela_de_preco { get; set; }
    }
}
