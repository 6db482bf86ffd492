/*
 * Maps a row of estoque.ativos_atributos, which ties an objetoservico to an attribute, and
 * optionally to a component, with a true or false afirmacao. Its two converters build the
 * string-keyed API objects for create and update. Both copy the same five fields and render each
 * Guid with ToString. Neither copies lastupdate or the joined navigation objects, and views list
 * the rows by lastupdate ascending by default.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
     [Table("ativos_atributos", Schema = "estoque")]
     [YodaViewOrderBy("Por Atualização", new string[] { "lastupdate" }, YodaViewOrderByDirection.Asc, default(YodaDataType), Default = true)]
    public class AtivoAtributoEntity : YodaEntity
    {
        [Key]
        public Guid ativoatributo { get; set; }

        public Guid objetoservico { get; set; }

        public Guid id_atributo { get; set; }
        
        // The component is optional. When it is null, both converters set id_componente to an
        // empty string, which is what Nullable<Guid>.ToString returns for a missing value.
        public Guid? id_componente { get; set; }
        
        public bool afirmacao { get; set; }

        public DateTime lastupdate { get; set; }


        // This is a left join, so attribute rows without a component still appear in views, with
        // Componente left null.
        [ForeignKey("id_componente")]
        [YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
        public virtual ComponenteEntity Componente { get; set; }

        [ForeignKey("id_atributo")]
        [YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
        public virtual AtributoEntity Atributo { get; set; }

        // The result has the same content as ParserToAtivoAlterarAPI; only the target type
        // differs. BaseAtivoMultiploEntity uses the update shape, not this one, for its attribute
        // lists.
        public AtivoAtributoNovoAPI ParserToAtivoNovoAPI()
        {
            AtivoAtributoNovoAPI ativoNovoAPI = new AtivoAtributoNovoAPI();
            ativoNovoAPI.ativoatributo = this.ativoatributo.ToString();
            ativoNovoAPI.afirmacao = this.afirmacao;
            ativoNovoAPI.id_atributo = this.id_atributo.ToString();
            ativoNovoAPI.id_componente = this.id_componente.ToString();
            ativoNovoAPI.objetoservico = this.objetoservico.ToString();
            return ativoNovoAPI;
        }

        public AtivoAtributoAlterarAPI ParserToAtivoAlterarAPI()
        {
            AtivoAtributoAlterarAPI ativoAlterarAPI = new AtivoAtributoAlterarAPI();
            ativoAlterarAPI.ativoatributo = this.ativoatributo.ToString();
            ativoAlterarAPI.afirmacao = this.afirmacao;
            ativoAlterarAPI.id_atributo = this.id_atributo.ToString();
            ativoAlterarAPI.id_componente = this.id_componente.ToString();
            ativoAlterarAPI.objetoservico = this.objetoservico.ToString();
            return ativoAlterarAPI;

        }


    }



}
