/*
 * Entity mapped to the servicostecnicos table in the servicos schema, listed by code by default or
 * by description, with code and description displayed and filterable. Its three parser methods
 * build the request objects for creating, changing and deleting a technical service. Create and
 * change copy every business field, turning Guids into strings and valor into decimal, while
 * delete carries only the key.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    [Table("servicostecnicos", Schema = "servicos")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class ServicoTecnicoEntity : YodaEntity
    {
        [Key]
        public Guid servicotecnico { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public string codigo { get; set; }

        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }

        [YodaViewDisplay("Valor", DataType = YodaDataType.Numeric)]
        public Double valor { get; set; }

        // Optional key of the service type; the TipoServico navigation is loaded through it.
        public Guid? tiposervico { get; set; }

        // Optional key of the linked billing item, which the ItemFaturamento navigation follows.
        public Guid? servicovinculado { get; set; }

        [ForeignKey("tiposervico")]
        public virtual TipoServicoEntity TipoServico { get; set; }

        [ForeignKey("servicovinculado")]
        public virtual ItemFaturamento.ItemFaturamentoEntity ItemFaturamento { get; set; }

        public Boolean padrao_proposta { get; set; }

        public Guid? id_grupoempresarial { get; set; }

        public ServicoTecnicoNovoAPI ParserToServicoTecnicoNovoAPI()
        {

            ServicoTecnicoNovoAPI servicoTecnico = new ServicoTecnicoNovoAPI();
            // The create request names the key field idservicotecnico, while the change request
            // names it servicotecnico.
            servicoTecnico.idservicotecnico = this.servicotecnico.ToString();
            servicoTecnico.codigo = this.codigo;
            servicoTecnico.descricao = this.descricao;
            // The cast from double to decimal throws OverflowException for NaN, infinities or
            // values beyond decimal's range.
            servicoTecnico.valor = this.valor.Equals(null) ? 0 : (decimal)this.valor;
            // ToString on an unset nullable Guid gives an empty string, so a missing type or
            // linked item is sent as empty text rather than null.
            servicoTecnico.tiposervico = this.tiposervico.ToString();
            servicoTecnico.servicovinculado = this.servicovinculado.ToString();
            servicoTecnico.padrao_proposta = this.padrao_proposta;
            // The business group is the current session entity's id, read at call time, regardless
            // of this entity's id_grupoempresarial.
            servicoTecnico.grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id;

            return servicoTecnico;
        }

        public ServicoTecnicoAlterarAPI ParserToServicoTecnicoAlterarAPI()
        {

            ServicoTecnicoAlterarAPI servicoTecnico = new ServicoTecnicoAlterarAPI();
            servicoTecnico.servicotecnico = this.servicotecnico.ToString();
            servicoTecnico.codigo = this.codigo;
            servicoTecnico.descricao = this.descricao;
            servicoTecnico.valor = this.valor.Equals(null) ? 0 : (decimal)this.valor;
            servicoTecnico.tiposervico = this.tiposervico.ToString();
            servicoTecnico.servicovinculado = this.servicovinculado.ToString();
            servicoTecnico.padrao_proposta = this.padrao_proposta;
            servicoTecnico.grupoempresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id;

            return servicoTecnico;
        }

        public ServicoTecnicoExcluirAPI ParserToServicoTecnicoExcluirAPI()
        {
            ServicoTecnicoExcluirAPI servicoTecnico = new ServicoTecnicoExcluirAPI();

            servicoTecnico.servicotecnico = this.servicotecnico.ToString();

            return servicoTecnico;
        }

    }
}
