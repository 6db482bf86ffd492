/*
 * Maps locacoes.grupo_ativos_estabelecimentos_itens. Each row assigns one establishment to a group
 * through the grupo_ativo_estabelecimento id, and views list the newest lastupdate first. Views
 * left join the establishment and show its codigo. The converters produce create and update API
 * objects carrying the three ids as strings, plus a delete object carrying only the id.
 */
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Produto
{
    [Table("grupo_ativos_estabelecimentos_itens", Schema = "locacoes")]
    [YodaViewOrderByAttribute("Data", new string[] { "lastupdate" }, YodaViewOrderByDirection.Desc, default(YodaDataType), Default = true)]
    public class GrupoAtivoEstabelecimentoItemEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        // This is a required Guid with no navigation property, so no join to the group is declared
        // here.
        public Guid grupo_ativo_estabelecimento { get; set; }

        public Guid estabelecimento { get; set; }

        // This joins EstabelecimentoSimpleEntity, not the EstabelecimentoEntity that
        // BaseAtivoMultiploEntity uses. Because the join is left, a row stays listed with
        // Estabelecimento null when no establishment matches.
        [ForeignKey("estabelecimento")]
        [YodaViewJoinTypeAttribute(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplayAttribute("Estabelecimento", "codigo")]
        public virtual EstabelecimentoSimpleEntity Estabelecimento { get; set; }

        public GrupoAtivoEstabelecimentoItemNovoAPI ParserToGrupoAtivoEstabelecimentoItemNovoAPI()
        {
            GrupoAtivoEstabelecimentoItemNovoAPI grupoAtivoEstabelecimentoItemNovoAPI = new GrupoAtivoEstabelecimentoItemNovoAPI();

            // All three fields are non-nullable Guids, so each string is the full 36-character
            // Guid text and none is empty.
            grupoAtivoEstabelecimentoItemNovoAPI.id = this.id.ToString();
            grupoAtivoEstabelecimentoItemNovoAPI.grupo_ativo_estabelecimento = this.grupo_ativo_estabelecimento.ToString();
            grupoAtivoEstabelecimentoItemNovoAPI.estabelecimento = this.estabelecimento.ToString();

            return grupoAtivoEstabelecimentoItemNovoAPI;
        }

        public GrupoAtivoEstabelecimentoItemAlterarAPI ParserToGrupoAtivoEstabelecimentoItemAlterarAPI()
        {
            GrupoAtivoEstabelecimentoItemAlterarAPI grupoAtivoEstabelecimentoItemAlterarAPI = new GrupoAtivoEstabelecimentoItemAlterarAPI();

            grupoAtivoEstabelecimentoItemAlterarAPI.id = this.id.ToString();
            grupoAtivoEstabelecimentoItemAlterarAPI.grupo_ativo_estabelecimento = this.grupo_ativo_estabelecimento.ToString();
            grupoAtivoEstabelecimentoItemAlterarAPI.estabelecimento = this.estabelecimento.ToString();

            return grupoAtivoEstabelecimentoItemAlterarAPI;
        }

        public GrupoAtivoEstabelecimentoItemExcluirAPI ParserToGrupoAtivoEstabelecimentoItemExcluirAPI()
        {
            GrupoAtivoEstabelecimentoItemExcluirAPI grupoAtivoEstabelecimentoItemExcluirAPI = new GrupoAtivoEstabelecimentoItemExcluirAPI();

            grupoAtivoEstabelecimentoItemExcluirAPI.id = this.id.ToString();

            return grupoAtivoEstabelecimentoItemExcluirAPI;
        }
    }
}
