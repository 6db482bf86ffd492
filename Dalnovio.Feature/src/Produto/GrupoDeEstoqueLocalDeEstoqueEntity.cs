/*
 * Maps the vw_gruposdeestoqueslocaisdeestoques view in the locacoes schema. Each row links a
 * grupodeestoque to a localdeestoque and carries that location's codigo and descricao, plus
 * estabelecimento columns for display. Listings sort by codigo ascending. Two parser methods build
 * the payloads to create and remove a link; unlike AtivoEntity, they copy the Guid keys as Guid
 * values rather than text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
     [Table("vw_gruposdeestoqueslocaisdeestoques", Schema = "locacoes")]
     [YodaViewOrderBy("Por Local de Estoque", new[] { "codigo" }, YodaViewOrderByDirection.Asc, Default = true)]
    public class GrupoDeEstoqueLocalDeEstoqueEntity : YodaEntity
     {
        #region DADOS

        [Key]
        public Guid grupodeestoquelocaldeestoque { get; set; }

        public Guid grupodeestoque { get; set; }

        public Guid localdeestoque { get; set; }

        [YodaViewDisplay("Código")]
        public string codigo { get; set; }

        // descricao is the only property here that carries YodaViewFiltered; the other display
        // columns are shown but not marked.
        [YodaViewFiltered("")]
        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }

        public Guid? estabelecimento { get; set; }

        [YodaViewDisplay("Estabelecimento")]
        public string codigo_estabelecimento { get; set; }
        public string nome_estabelecimento { get; set; }

        #endregion

        #region Relacionamentos

        // Only the localdeestoque side has a navigation property; grupodeestoque stays a plain
        // key.
        [ForeignKey("localdeestoque")]
        public virtual LocalDeEstoqueEntity LocalDeEstoque { get; set; }

        #endregion

        #region Métodos

        // The creation payload needs the link key and both sides of the link; the display columns
        // are not sent.
        public GrupoDeEstoqueLocalDeEstoqueNovoAPI ParserToGrupoDeEstoqueLocalDeEstoqueNovoAPI()
        {
            var api = new GrupoDeEstoqueLocalDeEstoqueNovoAPI();
            api.grupodeestoquelocaldeestoque = grupodeestoquelocaldeestoque;
            api.grupodeestoque = grupodeestoque;
            api.localdeestoque = localdeestoque;
            return api;
        }

        // Removal sends only the link key, so the two linked ids do not need to be set.
        public GrupoDeEstoqueLocalDeEstoqueExcluirAPI ParserToGrupoDeEstoqueLocalDeEstoqueExcluirAPI()
        {
            var api = new GrupoDeEstoqueLocalDeEstoqueExcluirAPI();
            api.grupodeestoquelocaldeestoque = grupodeestoquelocaldeestoque;
            return api;
        }

        #endregion
    }
}
