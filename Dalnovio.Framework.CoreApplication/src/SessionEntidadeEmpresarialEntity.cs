using System;
using System.Collections.Generic;


namespace Dalnovio.Framework.CoreApplication
{
    /// <summary>
    /// Class SessionEntidadeEmpresarial.
    /// </summary>
    public class SessionEntidadeEmpresarialEntity
    {
        /// <summary>
        /// Gets or sets the entidade.
        /// </summary>
        /// <value>The entidade.</value>
        public Guid id { get; set; }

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

        /// <summary>
        /// Gets or sets the Empresas.
        /// </summary>
        /// <value>The empresas.</value>
        public List<SessionEmpresaEntity> empresas { get; set; }

        /// <summary>
        /// Gets or sets the Estabelecimentos.
        /// </summary>
        /// <value>The estabelecimentos.</value>
        public List<SessionEstabelecimentoEntity> estabelecimentos { get; set; }
    }
}
