using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.CoreApplication
{
    /// <summary>
    /// Class Empresa.
    /// </summary>
    [Table("empresas", Schema = "ns")]
    public class SessionEmpresaEntity : YodaEntity
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The id.</value>
        [Key]
        public Guid empresa { get; set; }

        /// <summary>
        /// Gets or sets the CodigoEmpresa.
        /// </summary>
        /// <value>The codigo empresa.</value>
        public string codigo { get; set; }

        /// <summary>
        /// Gets or sets the RazaoSocial.
        /// </summary>
        /// <value>The razao social.</value>
        public string descricao { get; set; }

        /// <summary>
        /// Gets or sets the GrupoEmpresarial.
        /// </summary>
        /// <value>The grupo empresarial.</value>
        public Guid? grupoempresarial { get; set; }
    }
}
