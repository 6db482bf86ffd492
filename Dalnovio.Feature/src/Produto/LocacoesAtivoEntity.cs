/*
 * Maps one row of locacoes.locacoesativos to an entity that Yoda views list newest first by
 * data_cadastro. The views show the client's and the patient's names through the two navigation
 * properties. Only keys, the registration date and the situation are stored here.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Feature.Participante;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Rented asset linked to a client and, optionally, a patient.
    /// </summary>
    [Table("locacoesativos", Schema = "locacoes")]
    [YodaViewOrderBy("Por Data", new[] { "data_cadastro" }, YodaViewOrderByDirection.Desc, Default = true)]
    public class LocacoesAtivoEntity : YodaEntity
    {
        #region DADOS

        [Key]
        public Guid locacaoativo { get; set; }

        // The nullable keys (address, patient, contract) may be left empty on a rental.
        public Guid? endereco_id { get; set; }

        public Guid objetoservicobase_id { get; set; }
        
        // Required, matching the inner join on Cliente, so a rental whose client row is missing
        // drops out of listings.
        public Guid cliente_id { get; set; }

        public Guid? pessoafisica_id { get; set; }

        public Guid? contrato_id { get; set; }

        // Drives the default descending order declared on the class.
        [YodaViewDisplay("Data Cadastro", DataType = YodaDataType.DateTime)]
        public DateTime data_cadastro { get; set; }

        [YodaViewDisplay("Situação")]
        public LocacoesAtivoSituacao situacao { get; set; }

        #endregion

        #region Relacionamentos

        [ForeignKey("cliente_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Inner)]
        [YodaViewForeignKeyDisplay("Cliente", "nome")]
        public virtual ClienteEntity Cliente { get; set; }
        // A left join keeps rentals that have no patient (the key is nullable) in listings.
        [ForeignKey("pessoafisica_id")]
        [YodaViewJoinType(JoinType = YodaJoinType.Left)]
        [YodaViewForeignKeyDisplay("Paciente", "nome")]
        public virtual PessoaFisicaEntity Paciente { get; set; }

        #endregion

        // New records start in the Locado state.
        public LocacoesAtivoEntity() : base()
        {
            situacao = LocacoesAtivoSituacao.Locado;
        }
    }
}
