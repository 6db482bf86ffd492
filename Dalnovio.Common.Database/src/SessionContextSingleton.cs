using System;
using Dalnovio.Common.Utils;

namespace Dalnovio.Common.Database {
    /// <summary>
    /// Expoe o grupo empresarial da sessao por meio de um provedor opcional, definido por quem monta a sessao.
    /// </summary>
    public class SessionContextSingleton : SimpleSingleton<SessionContextSingleton> {

        /// <summary>
        /// Funcao opcional que fornece o grupo empresarial corrente (null = sem contexto de sessao).
        /// </summary>
        public Func<Guid?> GrupoEmpresarialProvider { get; set; }

        /// <summary>
        /// Returns null when no provider is set and also when the provider throws, so a failing
        /// provider looks like no session.
        /// </summary>
        public Guid? GetGrupoEmpresarial() {
            try {
                return this.GrupoEmpresarialProvider == null ? (Guid?)null : this.GrupoEmpresarialProvider();
            } catch {
                return (Guid?)null;
            }
        }
    }
}
