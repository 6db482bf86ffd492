/*
 * Maps follow-up types in the ns schema. Each type is keyed by the Guid that
 * FollowupEntity.tipofollowup references. Lists default to code order, and description order is
 * offered as a second choice.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Followup
{
    /// <summary>
    /// Lookup table of follow-up types, searchable by code and by description.
    /// </summary>
    [Table("tiposfollowups",Schema="ns")]
    [YodaViewOrderBy("Por Código", new string[] { "codigo" }, YodaViewOrderByDirection.Asc, YodaDataType.Text, Default = true)]
    [YodaViewOrderBy("Por Descrição", new string[] { "descricao" }, YodaViewOrderByDirection.Asc, YodaDataType.Text)]
    public class TipoFollowupEntity : YodaEntity
    {
        [Key]
        public Guid tipofollowup { get; set; }
        // Shown as a column and offered as a filter, like descricao below.
        [YodaViewDisplay("Código")]
        [YodaViewFiltered("")]
        public string codigo { get; set; }
        [YodaViewDisplay("Descrição")]
        [YodaViewFiltered("")]
        public string descricao { get; set; }
    }

}
