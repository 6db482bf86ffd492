/*
 * Maps the vw_locaisdeestoques view in the locacoes schema. Each row is a localdeestoque with its
 * code and name and the code and name of its estabelecimento, listed by nome_estoque ascending.
 * The Field enum's descriptions name the four filterable string properties. The type declares no
 * parser methods and no navigation properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    [Table("vw_locaisdeestoques", Schema = "locacoes")]
    [YodaViewOrderBy("Por Nome", new[] { "nome_estoque" }, YodaViewOrderByDirection.Asc, Default = true)]
    public class GrupoDeEstoqueLocalEstoqueEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            /// <summary>
            /// Each description must match a property name below exactly. Renaming a property
            /// without updating its description would break the lookup that reads it.
            /// </summary>
            [Description("codigo_estoque")] CodigoEstoque,
            [Description("nome_estoque")] NomeEstoque,
            [Description("codigo_estabelecimento")] CodigoEstabelecimento,
            [Description("nome_estabelecimento")] NomeEstabelecimento
        }

        #region DADOS

        [Key]
        public Guid localdeestoque { get; set; }

        // The two code columns set DataType Text, so their values are shown as text.
        [YodaViewFiltered("")]
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        public string codigo_estoque { get; set; }
        
        [YodaViewFiltered("")]
        [YodaViewDisplay("Descrição")]
        public string nome_estoque { get; set; }

        // Unlike the link view's Guid? estabelecimento, this one is non-nullable.
        public Guid estabelecimento { get; set; }
        
        [YodaViewFiltered("")]
        [YodaViewDisplay("Estabelecimento", DataType = YodaDataType.Text)]
        public string codigo_estabelecimento { get; set; }
        
        [YodaViewFiltered("")]
        [YodaViewDisplay("Nome Estabelecimento")]
        public string nome_estabelecimento { get; set; }
    

        #endregion
    }

}
