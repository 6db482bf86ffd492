/*
 * Maps the locacoes.motivosdanos table of damage reasons, each with a key and a description,
 * listed alphabetically by descricao by default.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Contrato
{
    [Table("motivosdanos", Schema = "locacoes")]
    [YodaViewOrderBy("Por Descrição", new[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    public class MotivoDanoEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid motivodano { get; set; }

        [YodaViewDisplay("Descrição")]
        public string descricao { get; set; }
    }
}
