/*
 * Maps the link between a trip and a service order. It builds create, update and delete requests;
 * create and update both carry the key, the trip and the order. Grid columns show the order's
 * number, creation date, status and category through the OrdemServico navigation property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Feature.OrdemServico;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Viagem
{
    [Table("viagensordensservicos", Schema = "servicos")]
    [YodaViewOrderBy("Por Atualização", new String[] { "lastupdate" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ViagemOrdemServicoEntity:YodaEntity
    {
        [Key]
        public Guid viagemordemservico { get; set; }

        public Guid viagem_id { get; set; }

        public Guid ordemservico_id { get; set; }

        // Stored on the row but never copied into any request.
        public bool reagendado { get; set; }

        // An inner join means a row appears only when its trip exists in the trip view.
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        [ForeignKey("viagem_id")]
        public virtual ViagemEntity Viagem { get; set; }

        // These columns come from the joined service order, not from this table.
        [YodaViewForeignKeyDisplay("Número", "numero")]
        [YodaViewForeignKeyDisplay("Data", "data_criacao")]
        [YodaViewForeignKeyDisplay("Situação", "situacao_descricao")]
        [YodaViewForeignKeyDisplay("Categoria", "os_categoria_descricao")]
        [ForeignKey("ordemservico_id")]
        public virtual OrdemServicoEntity OrdemServico { get; set; }

        public DateTime lastupdate { get; set; }

        // Builds the create request from the key and the two foreign keys.
        public ViagemOrdemServicoNovoAPI ParserToViagemOrdemServicoNovoAPI()
        {
            return new ViagemOrdemServicoNovoAPI
            {
                viagemordemservico = this.viagemordemservico,
                viagem_id = this.viagem_id,
                ordemservico_id = this.ordemservico_id
            };
        }
        // Carries the same three fields as create.
        public ViagemOrdemServicoAlterarAPI ParserToViagemOrdemServicoAlterarAPI()
        {
            return new ViagemOrdemServicoAlterarAPI
            {
                viagemordemservico = this.viagemordemservico,
                viagem_id = this.viagem_id,
                ordemservico_id = this.ordemservico_id
            };
        }
        // The delete request carries only the link key.
        public ViagemOrdemServicoExcluirAPI ParserToViagemOrdemServicoExcluirAPI()
        {
            return new ViagemOrdemServicoExcluirAPI
            {
                viagemordemservico = this.viagemordemservico
            };
        }
    }
}
