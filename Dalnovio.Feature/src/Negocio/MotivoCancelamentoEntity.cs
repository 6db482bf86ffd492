using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.source.Negocio.api.Proposta.Proposta;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Utils;

namespace Dalnovio.Feature.Negocio
{
    /// <summary>
    /// Cancellation reasons are scoped per business group through id_grupoempresarial.
    /// </summary>
    [Table("motivoscancelamentonegocio" , Schema = "crm")]
    [YodaGroupMode(YodaGroupMode.GrupoEmpresarial, "id_grupoempresarial")]
    [YodaViewOrderBy("Por Descrição" , new[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]

	public class MotivoCancelamentoEntity : YodaEntity
    {
        [Key]
        public Guid motivocancelamento { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public String descricao { get; set; }

        [YodaViewDisplay("Código" , DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String codigo { get; set; }

        // This value is not sent by the parsers; they send the group from the current session
        // instead.
        public Guid? id_grupoempresarial { get; set; }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o save na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto MotivoCancelamentoNovoAPI</returns>
        public MotivoCancelamentoNovoAPI ParserToMotivoCancelamentoNovoAPI()
        {
            MotivoCancelamentoNovoAPI motivoCancelamentoNovoAPI = new MotivoCancelamentoNovoAPI();

            motivoCancelamentoNovoAPI.motivocancelamento = this.motivocancelamento;
            motivoCancelamentoNovoAPI.codigo = this.codigo;
            motivoCancelamentoNovoAPI.descricao = this.descricao;
            // The group comes from the session, not from this entity, so saving a record assigns
            // it to whichever group is active at that moment. This needs a current group to be
            // set.
            motivoCancelamentoNovoAPI.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
            return motivoCancelamentoNovoAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o alterar na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto MotivoCancelamentoAlterarAPI</returns>
        public MotivoCancelamentoAlterarAPI ParserToMotivoCancelamentoAlterarAPI()
        {
            MotivoCancelamentoAlterarAPI motivoCancelamentoAlterarAPI = new MotivoCancelamentoAlterarAPI();

            motivoCancelamentoAlterarAPI.motivocancelamento = this.motivocancelamento;
            motivoCancelamentoAlterarAPI.codigo = this.codigo;
            motivoCancelamentoAlterarAPI.descricao = this.descricao;
            motivoCancelamentoAlterarAPI.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
            return motivoCancelamentoAlterarAPI;
        }

        /// <summary>
        /// Retorna um objeto correspondente a entidade para ser utilizada como parametro para o excluir na View do Yoda.
        /// </summary>
        /// <returns>Retorna o objeto MotivoCancelamentoExcluirAPI</returns>
        public MotivoCancelamentoExcluirAPI ParserToMotivoCancelamentoExcluirAPI()
        {
            MotivoCancelamentoExcluirAPI motivoCancelamentoExcluirAPI = new MotivoCancelamentoExcluirAPI();

            motivoCancelamentoExcluirAPI.motivocancelamento = this.motivocancelamento;
            motivoCancelamentoExcluirAPI.codigo = this.codigo;
            motivoCancelamentoExcluirAPI.descricao = this.descricao;
            // The delete also sends the session group, so deleting while another group is active
            // sends a different group than the one stored on the record.
            motivoCancelamentoExcluirAPI.id_grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
            return motivoCancelamentoExcluirAPI;
        }

    }
}
