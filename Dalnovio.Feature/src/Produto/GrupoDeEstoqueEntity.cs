/*
 * Holds a stock group row, made of a Guid key with a code and a description, both shown and
 * filterable as text columns in lists. Three parser methods copy the row into new, change and
 * delete payloads.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Stock group, sorted by codigo by default. The parsers copy the key and fields into the
    /// payloads that APIController executes.
    /// </summary>
    [Table("gruposdeestoques", Schema = "locacoes")]
    [YodaViewOrderBy("Por Código", new[] { "codigo" }, YodaViewOrderByDirection.Asc, Default = true)]
    public class GrupoDeEstoqueEntity : YodaEntity
    {
        #region DADOS

        [Key]
        public Guid grupodeestoque { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        public string codigo { get; set; }

        [YodaViewFiltered("")]
        [YodaViewDisplay("Descrição", DataType = YodaDataType.Text)]
        public string descricao { get; set; }

        #endregion

        #region Métodos

        public GrupoDeEstoqueNovoAPI ParserToGrupoDeEstoqueNovoAPI()
        {
            var api = new GrupoDeEstoqueNovoAPI();
            // The key is assigned as it is, with no ToString conversion, unlike the id fields in
            // the asset parsers.
            api.grupodeestoque = grupodeestoque;
            api.codigo = codigo;
            api.descricao = descricao;
            return api;
        }

        public GrupoDeEstoqueAlterarAPI ParserToGrupoDeEstoqueAlterarAPI()
        {
            // The change payload gets the same three values as the new payload, so the two differ
            // only in type.
            var api = new GrupoDeEstoqueAlterarAPI();
            api.grupodeestoque = grupodeestoque;
            api.codigo = codigo;
            api.descricao = descricao;
            return api;
        }

        // Deletion needs only the key.
        public GrupoDeEstoqueExcluirAPI ParserToGrupoDeEstoqueExcluirAPI()
        {
            var api = new GrupoDeEstoqueExcluirAPI();
            api.grupodeestoque = grupodeestoque;
            return api;
        }

        #endregion


    }
}
