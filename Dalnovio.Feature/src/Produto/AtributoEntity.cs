/*
 * Maps estoque.atributos, an attribute definition owned by a product and optionally tied to a
 * component group and a business group. Each row has a type plus obrigatorio and bloqueado flags.
 * Views sort by descricao ascending and left join the product and the component group. Three
 * converters build the API objects: create and update copy all eight columns, turning Guids into
 * strings, and delete carries only the atributo key.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
     [Table("atributos", Schema ="estoque")]
     [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    public class AtributoEntity : YodaEntity
    {
        // Property names, as the lookups list them (GetEnumDescription).
        public enum Field
        {
            /// <summary>
            /// The description text must stay equal to the descricao property name, because that is
            /// the name the lookups receive. Keep the two in step if either is renamed.
            /// </summary>
            [Description("descricao")] Descricao
        }

        [Key]
        public Guid atributo { get; set; }
        // Optional. A null value reaches the API objects as an empty string.
        public Guid? id_grupocomponente { get; set; }

        [YodaViewDisplayAttribute("Descrição", DataType = YodaDataType.Text)]
        public string descricao { get; set; }

        public Guid id_produto { get; set; }
        // Also optional; null becomes an empty string in both converters.
        public Guid? id_grupoempresarial { get; set; }

        // tipo is handed to the API objects as the enum value itself, not as a string.
        [YodaViewDisplayAttribute("Tipo")]
        public TipoAtributo tipo { get; set; }
        public bool obrigatorio { get; set; }
        public bool bloqueado { get; set; }

        // Left join: the attribute row is kept in views even when no matching product row exists,
        // and the navigation is then null.
        [ForeignKey("id_produto")]
        [YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
        public virtual ProdutoEntity Produto { get; set; }

        [ForeignKey("id_grupocomponente")]
        [YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
        public virtual GrupoComponenteEntity GrupoComponente { get; set; }

        public AtributoNovoAPI ParserToAtributoNovoAPI()
        {
            AtributoNovoAPI transportadorNovoAPI = new AtributoNovoAPI();

            transportadorNovoAPI.atributo = this.atributo.ToString();
            transportadorNovoAPI.id_grupocomponente = this.id_grupocomponente.ToString();
            // descricao is copied by reference, so a null description stays null, unlike the Guid
            // fields, which become strings.
            transportadorNovoAPI.descricao = this.descricao;
            transportadorNovoAPI.id_produto = this.id_produto.ToString();
            transportadorNovoAPI.id_grupoempresarial = this.id_grupoempresarial.ToString();
            transportadorNovoAPI.tipo = this.tipo;
            transportadorNovoAPI.obrigatorio = this.obrigatorio;
            transportadorNovoAPI.bloqueado = this.bloqueado;

            return transportadorNovoAPI;
        }

        public AtributoAlterarAPI ParserToAtributoAlterarAPI()
        {
            AtributoAlterarAPI transportadorAlterarAPI = new AtributoAlterarAPI();

            transportadorAlterarAPI.atributo = this.atributo.ToString();
            transportadorAlterarAPI.id_grupocomponente = this.id_grupocomponente.ToString();
            transportadorAlterarAPI.descricao = this.descricao;
            transportadorAlterarAPI.id_produto = this.id_produto.ToString();
            transportadorAlterarAPI.id_grupoempresarial = this.id_grupoempresarial.ToString();
            transportadorAlterarAPI.tipo = this.tipo;
            transportadorAlterarAPI.obrigatorio = this.obrigatorio;
            transportadorAlterarAPI.bloqueado = this.bloqueado;

            return transportadorAlterarAPI;
        }

        public AtributoExcluirAPI ParserToAtributoExcluirAPI()
        {
            AtributoExcluirAPI transportadorExcluirAPI = new AtributoExcluirAPI();

            transportadorExcluirAPI.atributo = this.atributo.ToString();

            return transportadorExcluirAPI;
        }

    }
}
