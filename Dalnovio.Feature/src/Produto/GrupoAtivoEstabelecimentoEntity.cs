/*
 * Maps locacoes.grupo_ativos_estabelecimentos, a named group with a codigo and a descricao, listed
 * by codigo descending. Three converters build the create, update and delete API objects: create
 * and update copy all three columns as strings, and delete copies only the id. The establishments
 * in a group are rows of GrupoAtivoEstabelecimentoItemEntity, which hold the group's id in
 * grupo_ativo_estabelecimento.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Produto
{
    [Table("grupo_ativos_estabelecimentos", Schema = "locacoes")]
    [YodaViewOrderByAttribute("Código", new string[] { "codigo" }, YodaViewOrderByDirection.Desc, default(YodaDataType), Default = true)]
    public class GrupoAtivoEstabelecimentoEntity : YodaEntity
    {
        [Key]
        public Guid id { get; set; }

        [YodaViewDisplayAttribute("Código")]
        public string codigo { get; set; }

        [YodaViewDisplayAttribute("Descrição")]
        public string descricao { get; set; }

        public GrupoAtivoEstabelecimentoNovoAPI ParserToGrupoAtivoEstabelecimentoNovoAPI()
        {
            GrupoAtivoEstabelecimentoNovoAPI grupoAtivoEstabelecimentoNovoAPI = new GrupoAtivoEstabelecimentoNovoAPI();

            grupoAtivoEstabelecimentoNovoAPI.id = this.id.ToString();
            // Precondition: codigo and descricao must be non-null. ToString is called on each, and
            // a null string throws NullReferenceException.
            grupoAtivoEstabelecimentoNovoAPI.codigo = this.codigo.ToString();
            grupoAtivoEstabelecimentoNovoAPI.descricao = this.descricao.ToString();

            return grupoAtivoEstabelecimentoNovoAPI;
        }

        public GrupoAtivoEstabelecimentoAlterarAPI ParserToGrupoAtivoEstabelecimentoAlterarAPI()
        {
            GrupoAtivoEstabelecimentoAlterarAPI grupoAtivoEstabelecimentoAlterarAPI = new GrupoAtivoEstabelecimentoAlterarAPI();

            grupoAtivoEstabelecimentoAlterarAPI.id = this.id.ToString();
            // Same non-null precondition on codigo and descricao as in the create converter.
            grupoAtivoEstabelecimentoAlterarAPI.codigo = this.codigo.ToString();
            grupoAtivoEstabelecimentoAlterarAPI.descricao = this.descricao.ToString();

            return grupoAtivoEstabelecimentoAlterarAPI;
        }

        public GrupoAtivoEstabelecimentoExcluirAPI ParserToGrupoAtivoEstabelecimentoExcluirAPI()
        {
            GrupoAtivoEstabelecimentoExcluirAPI grupoAtivoEstabelecimentoExcluirAPI = new GrupoAtivoEstabelecimentoExcluirAPI();

            // Only the key is needed to identify the group for deletion.
            grupoAtivoEstabelecimentoExcluirAPI.id = this.id.ToString();

            return grupoAtivoEstabelecimentoExcluirAPI;
        }
    }
}
