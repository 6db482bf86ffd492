using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Framework.CoreApplication
{
    /// <summary>
    /// Class GrupoEmpresarial.
    /// </summary>
    [Table("gruposempresariais", Schema="ns")]
    public class SessionGrupoEmpresarialEntity: YodaEntity
    {
        /// <summary>
        /// Gets or sets the grupo empresarial.
        /// </summary>
        /// <value>The grupo.</value>
        [Key]
        public Guid grupoempresarial { get; set; }

        /// <summary>
        /// Gets or sets the codigo.
        /// </summary>
        /// <value>The codigo.</value>
        public string codigo { get; set; }

        /// <summary>
        /// Gets or sets the RazaoSocialOuNomeEmpresarial.
        /// </summary>
        /// <value>The descricao.</value>
        public string descricao { get; set; }
    }
}
