/*
 * Maps servicos.movimentosveiculos rows for the Yoda view layer, listed by data newest first by
 * default. The vehicle plate, trip code and registering user's login are shown through foreign
 * keys. The trip link is optional, and ParserToMovimentoVeiculoExcluirAPI builds the delete
 * request that MovimentoVeiculoController sends.
 */
using Dalnovio.API;
using Dalnovio.Feature.Usuario;
using Dalnovio.Feature.Veiculo;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Viagem
{
    using Dalnovio.Framework.Yoda;

    [Table("movimentosveiculos", Schema = "servicos")]
    [YodaViewOrderBy("Por Data", new string[] { "data" }, YodaViewOrderByDirection.Desc, YodaDataType.Text, Default = true)]
    public class MovimentoVeiculoEntity : YodaEntity
    {
        [Key]
        public Guid movimentoveiculo { get; set; }

        public Guid veiculo { get; set; }

        [YodaViewDisplay("Data", DataType = YodaDataType.Date)]
        [YodaViewFiltered("")]
        public DateTime data { get; set; }

        [YodaViewDisplay("Movimento")]
        public SinalMovimentoVeiculo sinal { get; set; }

        public Guid? viagem { get; set; }

        public Guid usuario { get; set; }

        [ForeignKey("veiculo")]
        [YodaViewForeignKeyDisplay("Placa", "placa")]
        public virtual VeiculoEntity Veiculo { get; set; }

        [ForeignKey("viagem")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Viagem", "codigo")]
        public virtual ViagemEntity Viagem { get; set; }

        [ForeignKey("usuario")]
        [YodaViewForeignKeyDisplay("Cadastrado Por", "login")]
        public virtual UsuarioEntity Usuario { get; set; }

        public MovimentoVeiculoEntity() : base()
        {
            // New movements default to today at midnight, since DateTime.Today has no time part.
            this.data = DateTime.Today;
        }

        public MovimentoVeiculoExcluirAPI ParserToMovimentoVeiculoExcluirAPI()
        {
            MovimentoVeiculoExcluirAPI tmp = new MovimentoVeiculoExcluirAPI();

            // Only the key is sent, as Guid text in the default hyphenated 8-4-4-4-12 hex format.
            tmp.movimentoveiculo = this.movimentoveiculo.ToString();
            return tmp;
        }

    }
}
