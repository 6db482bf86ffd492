using System;

namespace Dalnovio.Common.Database
{
    /// <summary>
    /// Representa um conjunto selecionado na sessão.
    /// </summary>
    public class SessionConjuntoModel : SessionModel
    {

        /// <summary>
        /// Conjunto no modelo de cadastro.
        /// </summary>
        public Int32 Cadastro { get; set; }

    }
}
