using System;

namespace Dalnovio.Common.Database
{
    /// <summary>
    /// Representa uma Entidade Empresarial, Grupo Empresarial e Empresa selecionados na sessão.
    /// </summary>
    public class SessionModel
    {

        /// <summary>
        /// Chave primária do elemento.
        /// </summary>
        public Guid Id { get; set; }
        
        /// <summary>
        /// Código do elemento.
        /// </summary>  
        public String Codigo { get; set; }
        
        /// <summary>
        /// Descrição do elemento.
        /// </summary>
        public String Descricao { get; set; }
        
        /// <summary>
        /// Nullable because a record may have no user group; the other fields are filled by whoever
        /// loads the session.
        /// </summary>
        public Nullable<Guid> grupodeusuario { get; set; }
        
    }
}
