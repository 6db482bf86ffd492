/*
 * Reads and maintains a profile's access rows in ns.acessosperfisusuarios, where each row pairs a
 * module and an operation (both stored as enum int values) with an enabled flag, and every query
 * filters on sistema 29. Permission checks either load the session profile's rows for one module
 * and pick out an operation, or query a given profile for one module/operation pair directly.
 * AtualizaAcessosPerfisDeAcesso inserts the pairs listed in Modulos_Operacoes that a profile still
 * lacks, and VerificaSePrecisaAtualizar calls it when a profile's row count differs from
 * Modulos_Operacoes.quantidadeTotal.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.API;

namespace Dalnovio.Framework.CoreApplication
{
    public class AcessoPerfilUsuarioController : YodaController<AcessoPerfilUsuarioEntity>
    {
        /// <summary>
        /// Shared alert text shown by the TemPermissao overloads when their message flag is set and
        /// access is denied.
        /// </summary>
        public const String UsuarioSemPermissao = "Usuário sem Permissão para Acessar esta Funcionalidade!";
        public int retornaQuantidadeAcessos(Guid perfil)
        {//Função para saber a quantidade de acessos que um perfil tem.
            // Counts the profile's rows across all modules; PerfilUsuarioController compares this
            // with Modulos_Operacoes.getQuantidadeTotal() to decide whether missing rows must be
            // inserted.
            return this.RetriveAll(x => x.perfilusuario == perfil && x.sistema == 29, a_desc: false).Count;
        }

        public Boolean TemPermissao(List<AcessoPerfilUsuarioEntity> Permissoes, OperacaoAcessoPerfilUsuario a_operacao, Boolean a_mostrarMensagem = false)
        {

            int operacao = (int)a_operacao;
            // Takes the first row whose acesso equals the operation's int value; the list is
            // expected to hold one module's rows, so operation values alone identify the row.
            AcessoPerfilUsuarioEntity acesso = Permissoes.Where(x => x.acesso == operacao).FirstOrDefault();
            // With no matching row (an empty list, for example) the operation counts as permitted,
            // so only a row with ativado false denies access.
            var has = (acesso != null ? acesso.ativado : true);
            if (!has && a_mostrarMensagem)
            {
                Dalnovio.Common.Utils.GUI.AlertMessage(UsuarioSemPermissao);
            }
            return has;
        }

        public Boolean TemPermissao(ModuloAcessoPerfilUsuario modulo, OperacaoAcessoPerfilUsuario operacao, Boolean controlaAlcada = false)
        {
            // The first check uses the logged-in session's profile, never another user's.
            List<AcessoPerfilUsuarioEntity> Permissoes = ReturnPermissoes(modulo);
            Boolean tem = TemPermissao(Permissoes, operacao);
            // On denial with elevation requested, a login dialog asks for another user; if it
            // returns one, the check is repeated against that user's profile with the alert
            // enabled and its result replaces the first. Closing the dialog without a user keeps
            // the denial.
            if (controlaAlcada && !tem)
            {
                UsuarioEntity Usuario = chamaControleAlcada();
                if (Usuario != null)
                    tem = TemPermissao(modulo, operacao, Usuario.perfilusuario, true);
            }
            return tem;
        }

        public void AtualizaAcessosPerfisDeAcesso(Guid id_perfil)
        {
            // Every statement is appended to this one string and the whole batch runs in a single
            // OpenSQL call.
            string sql = string.Empty;
            foreach (ModuloAcessoPerfilUsuario modulo in Dalnovio.Common.Utils.Enumerations.GetValues<ModuloAcessoPerfilUsuario>())
            {
                // Builds the matrix on first use; each enum value returned must have a dictionary
                // entry, or the indexer throws KeyNotFoundException.
                List<OperacaoAcessoPerfilUsuario> lista_operacoes = (Modulos_Operacoes.modulos_operacoes == null ? Modulos_Operacoes.retornaMatriz() : Modulos_Operacoes.modulos_operacoes)[(ModuloAcessoPerfilUsuario)modulo];
                   
                foreach (OperacaoAcessoPerfilUsuario operacao in lista_operacoes)
                {
                    string id_modulo = ((int)modulo).ToString();
                    string id_operacao = ((int)operacao).ToString();
                    string id_sistema = 29.ToString();

                    // Each pair becomes INSERT ... SELECT ... WHERE NOT EXISTS, so rows already
                    // present keep their ativado value and a repeated run inserts nothing; new
                    // rows start enabled ('t'). Example: a profile holding only the four Sistema
                    // rows receives inserts for every other pair.
                    sql += " INSERT INTO ns.acessosperfisusuarios (sistema, modulo, acesso, ativado, perfilusuario) ";
                    sql += string.Format(" SELECT {0},{1},{2},{3},{4} ", id_sistema, id_modulo, id_operacao, "t".ToQuotedStr(), id_perfil.ToString().ToQuotedStr());
                    sql += " WHERE NOT EXISTS ( SELECT 1 FROM ns.acessosperfisusuarios WHERE ";
                    sql += string.Format("  sistema = {0} AND modulo = {1} AND acesso = {2} AND perfilusuario = {3}", id_sistema, id_modulo, id_operacao, id_perfil.ToString().ToQuotedStr());
                    sql += " );";
                }
            }

            // A database error is shown to the user and the method returns normally, so callers
            // receive no exception.
            try
            {
                SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().OpenSQL(sql);
            }
            catch(Exception ex)
            {
                Dalnovio.Common.Utils.GUI.ErrorMessage("Não foi possível atualizar o perfil de acesso. Mensagem Original: " + ex.Message);
            }
        }

        //Função para configurar o tela quando carregado. Faz as verificações das permissões do usuário relacionada ao módulo.
        public void ReturnPermissoes(ModuloAcessoPerfilUsuario ordemServico, YodaLayoutViewBaseBrowser layoutView)
        {
            // Sets the browser's new, alter, remove and export buttons from the session profile's
            // rows for the module; an operation with no row leaves its button enabled.
            List<AcessoPerfilUsuarioEntity> ListAcessoPerfilUsuario = ReturnPermissoes(ordemServico);
            //Validações
            layoutView.sb_new_record.Enabled = TemPermissao(ListAcessoPerfilUsuario, OperacaoAcessoPerfilUsuario.Criar);
            layoutView.sb_alter_record.Enabled = TemPermissao(ListAcessoPerfilUsuario, OperacaoAcessoPerfilUsuario.Alterar);
            layoutView.sb_remove_record.Enabled = TemPermissao(ListAcessoPerfilUsuario, OperacaoAcessoPerfilUsuario.Excluir);
            layoutView.sb_export.Enabled = TemPermissao(ListAcessoPerfilUsuario, OperacaoAcessoPerfilUsuario.Exportar);
        }

        //Retorna todas as permissões de um determinado módulo para o usuário atual.
        public List<AcessoPerfilUsuarioEntity> ReturnPermissoes(ModuloAcessoPerfilUsuario a_modulo)
        {
            int sistema = 29;
            int modulo = (int)a_modulo;
            // The profile is taken from the current session, not from a parameter.
            Guid perfil = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().PerfilUsuario.Id;
            // Returns all of the module's rows, which callers then pass to the list-based
            // TemPermissao.
            return this.RetriveAll(x => x.sistema == sistema
                    && x.perfilusuario == perfil
                    && x.modulo == modulo,
                    a_desc: false);
        }

        public Boolean TemPermissao(ModuloAcessoPerfilUsuario a_modulo, OperacaoAcessoPerfilUsuario a_acesso, Guid perfilusuario, Boolean a_mostrarMensagem = false)
        {
            int sistema = 29;
            int modulo = (int)a_modulo;
            int acesso = (int)a_acesso;
            Guid perfil = perfilusuario;
            // Queries the database for the single module/operation row of the given profile and
            // reads ativado from the first match.
            Boolean tem = this.RetriveAll(x => x.sistema == sistema && x.perfilusuario == perfil && x.modulo == modulo && x.acesso == acesso, a_desc: false).FirstOrDefault().ativado;
            if (!tem && a_mostrarMensagem)
            {
                Dalnovio.Common.Utils.GUI.AlertMessage(UsuarioSemPermissao);
            }
            return tem;
        }

        public List<AcessoPerfilUsuarioEntity> VerificaSePrecisaAtualizar(List<AcessoPerfilUsuarioEntity> listagemAcessoPerfilUsuario, Guid perfil)
        {
            // Before the matrix is built quantidadeTotal is 0, so any non-empty list triggers the
            // update, which also builds it; an empty list then matches 0 and is returned as is. On
            // a mismatch the list is reloaded from the database after the inserts.
            if ( listagemAcessoPerfilUsuario.Count != Modulos_Operacoes.quantidadeTotal )
            {
                this.AtualizaAcessosPerfisDeAcesso(perfil);
                return this.RetriveAll(x => x.perfilusuario == perfil && x.sistema == 29, a_desc: false);
            }
            return listagemAcessoPerfilUsuario;
        }


        // Mensagem padrão para aparecer que o usuário não tem permissão.
        public static string MensagemEdicao()
        {
            return "Solicite a permissão para editar este módulo ao Administrador do Sistema";
        }

        /// <summary>
        /// Mensagem para Consultas.
        /// </summary>
        /// <returns></returns>
        public static string MensagemConsultar()
        {
            return "Solicite a permissão para consultar este módulo ao Administrador do Sistema";
        }

        /// <summary>
        /// Mensagem padrão para aparecer que o usuário não tem permissão em operações na API.
        /// </summary>
        /// <returns></returns>
        public static APIResultSet MensagemEdicaoAPI()
        {
            // Wraps the edit message in an API result whose Codigo is "ERRO".
            return new APIResultSet() { Codigo = "ERRO", Mensagem = AcessoPerfilUsuarioController.MensagemEdicao() };
        }

        private UsuarioEntity chamaControleAlcada()
        {
            // ShowDialog is modal, so this waits until the dialog closes and then returns whatever
            // user the dialog holds.
            var controleAlcada = new CoreApplicationViewFormAuthentication(true);
            controleAlcada.ShowDialog();
            UsuarioEntity user = controleAlcada.user;
            return user;          
        }
    }
}
