using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Classe que representa uma relação jsônica entre tabelas da database
    /// </summary>
    public class YodaViewDTOJoin
    {
        /// <summary>
        /// Tabela de origem do relacionamento
        /// </summary>
        public String TableSource { get; set; }
        /// <summary>
        /// Tabela de destino do relacionamento
        /// </summary>
        public String TableTarget { get; set; }
        /// <summary>
        /// Alias da tabela de origem
        /// </summary>
        public String TableSourceAlias { get; set; }
        /// <summary>
        /// Alias da tabela de destino
        /// </summary>
        public String TableTargetAlias { get; set; }
        /// <summary>
        /// Campo fonte do relacionanento
        /// </summary>
        public String FieldSource { get; set; }
        /// <summary>
        /// Campo destino do relacionamento
        /// </summary>
        public String FieldTarget { get; set; }
        /// <summary>
        /// Classe da propriedade de origem do relacionamento
        /// </summary>
        public String PropertyClassSource { get; set; }
        /// <summary>
        /// Tipo de Join
        /// </summary>
        public YodaJoinType JoinType { get; set; }
        /// <summary>
        /// Construtor da classe
        /// </summary>
        public YodaViewDTOJoin()
        {
            // Defaults to an inner join, so a join built without setting JoinType requires a
            // matching target row. The keyword written into the SQL comes from this value's enum
            // description.
            this.JoinType = YodaJoinType.Inner;
        }
    }
}
