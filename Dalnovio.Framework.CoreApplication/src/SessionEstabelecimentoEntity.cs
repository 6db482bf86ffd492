using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Framework.CoreApplication
{
    /// <summary>
    /// Class Estabelecimento.
    /// </summary>
    [Table("estabelecimentos", Schema="ns")]
    public class SessionEstabelecimentoEntity: YodaEntity
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The id.</value>
        [Key]
        public Guid estabelecimento { get; set; }

        /// <summary>
        /// Gets or sets the CodigoEstabelecimento.
        /// </summary>
        /// <value>The codigo estabelecimento.</value>
        public string codigo { get; set; }

        /// <summary>
        /// Gets or sets the Nome.
        /// </summary>
        /// <value>The nome.</value>
        public string descricao { get; set; }

        /// <summary>
        /// Gets or sets the Id empresa.
        /// </summary>
        /// <value>The empresa.</value>
        public Guid empresa { get; set; }
    }
}
