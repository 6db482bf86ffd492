/*
 * Maps one team member on a trip: a link between a trip and a person, with a driver flag. It
 * builds create, update and delete requests; create and update carry the same four fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dalnovio.Feature.Participante;

using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Viagem
{
    [Table("viagensequipe", Schema = "servicos")]
    [YodaViewOrderBy("Por Atualização", new String[] { "lastupdate" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class ViagemEquipeEntity:YodaEntity
    {
        [Key]
        public Guid viagemequipe { get; set; }

        // Foreign key for the Viagem navigation property below.
        public Guid viagem_id { get; set; }

        public Guid pessoa_id { get; set; }

        // Shown as a boolean column and sent in both create and update requests.
        [YodaViewDisplay("Motorista", DataType = YodaDataType.Boolean)]
        public bool motorista { get; set; }

        [ForeignKey("viagem_id")]
        public virtual ViagemEntity Viagem { get; set; }

        // Resolves pessoa_id to a TecnicoEntity and shows its pessoa code and name.
        [YodaViewForeignKeyDisplay("Código", "pessoa")]
        [YodaViewForeignKeyDisplay("Nome", "nome")]
        [ForeignKey("pessoa_id")]
        public virtual TecnicoEntity Tecnico { get; set; }

        // Used only for the default sort and never sent in any request.
        public DateTime lastupdate { get; set; }

        // Builds the create request by copying the key, trip, person and driver flag, keeping the
        // Guids as Guids.
        public ViagemEquipeNovoAPI ParserToViagemEquipeNovoAPI()
        {
            return new ViagemEquipeNovoAPI
            {
                viagemequipe = this.viagemequipe,
                viagem_id = this.viagem_id,
                pessoa_id = this.pessoa_id,
                motorista = this.motorista
            };
        }
        // Sends the same four fields as create, so a change to one usually belongs in the other.
        public ViagemEquipeAlterarAPI ParserToViagemEquipeAlterarAPI()
        {
            return new ViagemEquipeAlterarAPI
            {
                viagemequipe = this.viagemequipe,
                viagem_id = this.viagem_id,
                pessoa_id = this.pessoa_id,
                motorista = this.motorista
            };
        }
        // The delete request carries only the team-member key.
        public ViagemEquipeExcluirAPI ParserToViagemEquipeExcluirAPI()
        {
            return new ViagemEquipeExcluirAPI
            {
                viagemequipe = this.viagemequipe
            };
        }
    }
}
