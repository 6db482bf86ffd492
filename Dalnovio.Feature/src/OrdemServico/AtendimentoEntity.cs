/*
 * Maps each service call to one row of the atendimentos table, keyed by a Guid and listed by
 * protocol number in ascending order.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.OrdemServico
{
    [Table("atendimentos", Schema="servicos")]
    [YodaViewOrderBy("Por Número", new string[] {"numeroprotocolo"}, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default=true)]
    public class AtendimentoEntity: YodaEntity
    {
        /// <summary>
        /// Representa a propriedade atendimento da entidade atendimento
        /// </summary>
        [Key]
        public System.Guid atendimento { get; set; }


        // Shown and filtered as an integer, yet held as a string and ordered as text.
        [YodaViewDisplay("Número", DataType = YodaDataType.Integer)]
        [YodaViewFiltered("")]
        public string numeroprotocolo { get; set; }
    }
}
