/*
 * Maps users to table ns.usuarios, keyed by usuario.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.CoreApplication
{
    [Table("usuarios", Schema = "ns")]
    public class UsuarioEntity : YodaEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid usuario { get; set; }
        public String login { get; set; }
        /// <summary>
        /// Validate compares this column with the encoded password.
        /// </summary>
        public String senha { get; set; }
        /// <summary>
        /// Validate passes this to InitSession as the session's enterprise entity.
        /// </summary>
        public Guid? ultimogrupo { get; set; }
        public Guid perfilusuario { get; set; }
    }
}
