/*
 * Maps trip rows from the vw_viagens view. Its constructor fills in default dates, and it builds
 * create, update and delete requests for the API. Both create and update pick the request's dates
 * by trip type. Only create adds the business group of the current session.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Feature.Veiculo;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Viagem
{
    /// <summary>
    /// Reads from a view and sorts by data and then codigo by default.
    /// </summary>
    [Table("vw_viagens", Schema = "servicos")]
    [YodaViewOrderBy("Por Data", new String[] { "data", "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ViagemEntity:YodaEntity
    {
        [Key]
        public Guid viagem { get; set; }

        [YodaViewDisplay("Código", DataType = YodaDataType.Text)]
        [YodaViewFiltered("")]
        public String codigo { get; set; }

        public Guid? grupoempresarial { get; set; }

        public Guid? veiculo_id { get; set; }

        public DateTime data { get; set; }

        // Starting and final odometer readings, copied unchanged into both create and update
        // requests.
        public decimal km_inicial { get; set; }
        public decimal km_final { get; set; }

        [YodaViewDisplay("Data", DataType = YodaDataType.DateTime)]
        [YodaViewFiltered("")]
        public DateTime? data_inicial { get; set; }

        public DateTime? cliente_data_inicial { get; set; }
        public DateTime? data_final { get; set; }
        public SituacaoViagem situacao { get; set; }

        [YodaViewDisplay("Situação")]
        [YodaViewFiltered("")]
        public String situacao_descricao { get; set; }

        public TipoViagem tipoviagem { get; set; }

        public String veiculocliente_modelo { get; set; }
        public String veiculocliente_placa { get; set; }
        public String observacao { get; set; }

        [YodaViewDisplay("Ordens Serviços")]
        [YodaViewFiltered("")]
        public String ordensservicos { get; set; }

        [YodaViewDisplay("Estabelecimento")]
        [YodaViewFiltered("")]
        public String codigos_estabelecimentos { get; set; }

        [YodaViewDisplay("Estabel. Solic.")]
        [YodaViewFiltered("")]
        public String codigos_estabelecimentos_solic { get; set; }

        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Veículo", "placa")]
        [ForeignKey("veiculo_id")]
        public virtual VeiculoEntity Veiculo { get; set; }

        // A new trip starts with data set to today at midnight, and with both start timestamps set
        // to the current time.
        public ViagemEntity()
        {
            this.data = DateTime.Today;
            this.data_inicial = DateTime.Now;
            this.cliente_data_inicial = DateTime.Now;
        }

        // Copies the shared fields, then fills data and data_inicial by trip type and adds the
        // session's business group.
        public ViagemNovoAPI ParserToViagemNovoAPI()
        {
            var novoapi = new ViagemNovoAPI
            {
                viagem = this.viagem,

                codigo = this.codigo,

                veiculo_id = this.veiculo_id,
                km_inicial = this.km_inicial,
                km_final = this.km_final,
                cliente_data_inicial = this.cliente_data_inicial,
                data_final = this.data_final,
                tipoviagem = this.tipoviagem,
                veiculocliente_modelo = this.veiculocliente_modelo,
                veiculocliente_placa = this.veiculocliente_placa,
                observacao = this.observacao
            };
            // For Estabelecimento trips, data_inicial must have a value, or .Value throws. Both
            // request dates take that full timestamp, for example 14:30 on the start day. For
            // other types, both take data.
            if (this.tipoviagem == TipoViagem.Estabelecimento)
            {
                novoapi.data = this.data_inicial.Value;
                novoapi.data_inicial = this.data_inicial;
            }
            else
            {
                novoapi.data = this.data;
                novoapi.data_inicial = this.data;
            }
            var session = Dalnovio.Common.Utils.SimpleSingleton<Dalnovio.Common.Database.DataBaseSessionSingleton>.GetInstance().GetSession();
            // If there is no session or no business group, the request's grupoempresarial is null.
            novoapi.grupoempresarial = (session != null && session.GrupoEmpresarial != null ? session.GrupoEmpresarial.Id : (Guid?)null);

            return novoapi;
        }
        // Uses the same mapping and date rule as the create request, but it does not send
        // grupoempresarial.
        public ViagemAlterarAPI ParserToViagemAlterarAPI()
        {
            var alterarapi = new ViagemAlterarAPI
            {
                viagem = this.viagem,

                codigo = this.codigo,

                veiculo_id = this.veiculo_id,
                km_inicial = this.km_inicial,
                km_final = this.km_final,
                cliente_data_inicial = this.cliente_data_inicial,
                data_final = this.data_final,
                tipoviagem = this.tipoviagem,
                veiculocliente_modelo = this.veiculocliente_modelo,
                veiculocliente_placa = this.veiculocliente_placa,
                observacao = this.observacao
            };
            if (this.tipoviagem == TipoViagem.Estabelecimento)
            {
                alterarapi.data = this.data_inicial.Value;
                alterarapi.data_inicial = this.data_inicial;
            }
            else
            {
                alterarapi.data = this.data;
                alterarapi.data_inicial = this.data;
            }
            return alterarapi;
        }
        // The delete request carries only the trip key.
        public ViagemExcluirAPI ParserToViagemExcluirAPI()
        {
            return new ViagemExcluirAPI
            {
                viagem = this.viagem
            };
        }
    }
}
