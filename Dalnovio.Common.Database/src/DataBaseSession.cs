using System;
using System.Collections.Generic;
using Dalnovio.Common.Database;
using System.Data.SqlClient;

namespace Dalnovio.Common.Database
{
    /// <summary>
    /// Classe de sessão.
    /// </summary>
    public class DataBaseSession
    {
        /// <summary>
        /// Usuário selecionado na sessão.
        /// </summary>
        public SessionModel User { get; set; }
        /// <summary>
        /// Entidade Empresarial selecionada na sessão.
        /// </summary>
        public SessionModel EntidadeEmpresarial { get; set; }
        /// <summary>
        /// Grupo Empresarial selecionado na sessão.
        /// </summary>
        public SessionModel GrupoEmpresarial { get; set; }
        /// <summary>
        /// Perfil do Usuário selecionado na sessão.
        /// </summary>
        public SessionModel PerfilUsuario { get; set; }
        /// <summary>
        /// Cleared by Clear together with the other selections.
        /// </summary>
        public SessionModel GrupoDeUsuario { get; set; }
        /// <summary>
        /// Lista de Empresas selecionadas na sessão.
        /// </summary>
        public List<SessionModel> Empresas { get; set; } 
        /// <summary>
        /// Lista de Estabelecimentos selecionados na sessão.
        /// </summary>
        public List<SessionModel> Estabelecimentos { get; set; }
        /// <summary>
        /// Lista de Conjuntos selecionados na sessão.
        /// </summary>
        public List<SessionConjuntoModel> Conjuntos { get; set; }        
        /// <summary>
        /// Dados de conexão
        /// </summary>
        public DataBaseIniFileModel DadosConexao { get; set; }

        /// <summary>
        /// Nullable, yet Clear resets it to GrupoEmpresarial rather than to null.
        /// </summary>
        public TipoCompartilhamento? Compartilhamento {get;set;}
        
        /// <summary>
        /// Clear leaves this value untouched, so it survives a session reset.
        /// </summary>
        public Guid GrupoFavorito {get;set;}
        
        /// <summary>
        /// Limpa a sessão
        /// </summary>
        public void Clear() {
            // Every selection, including the connection data, becomes null, so callers must check
            // for null after a reset.
            User = null;
            PerfilUsuario = null;
            EntidadeEmpresarial = null;
            GrupoEmpresarial = null;
            Empresas = null;
            Estabelecimentos = null;
            Conjuntos = null;
            DadosConexao = null;
            GrupoDeUsuario = null;
            // After Clear, lookups default to GrupoEmpresarial sharing.
            Compartilhamento = TipoCompartilhamento.GrupoEmpresarial;
        }
    }
}
