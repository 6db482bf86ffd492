/*
 * Maps rows of the ns.configuracoes table, each holding a text value keyed by an integer field and
 * an application, optionally scoped to a business group; views order them by application by
 * default.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Feature.Configuracoes
{
    [Table("configuracoes", Schema = "ns")]
    [YodaViewOrderBy("Por Aplicação", new string[] { "aplicacao" }, Default = true)]
    public class ConfiguracaoEntity : YodaEntity
    {
        [Key]
        public Guid configuracao { get; set; }
        public string valor { get; set; }
        public int campo { get; set; }
        public int aplicacao { get; set; }
        public DateTime? lastupdate { get; set; }
        // Null marks the row that applies when no group-specific value exists.
        public Guid? grupoempresarial { get; set; }
    }
}
