using System;
using System.Linq;
using Npgsql;

namespace Dalnovio.Common.Database {
    /// <summary>
    /// Detecta derrubada de sessão no PostgreSQL e encerra a aplicação de forma graciosa com aviso ao usuário.
    /// </summary>
    public static class SessaoConexaoHelper {
        public const string MensagemDesconexao =
            "Sua sessão foi desconectada pelo administrador do sistema. A aplicação será encerrada.";

        /// <summary>SQLSTATE 57P01 admin_shutdown: emitido quando pg_terminate_backend derruba uma backend.</summary>
        private const string SqlStateSessaoDerrubada = "57P01";

        private static readonly object Trava = new object();
        private static bool JaNotificado;

        /// <summary>
        /// Retorna true se a exceção (ou alguma inner) indica que a conexão/sessão foi derrubada pelo servidor.
        /// </summary>
        public static bool EhConexaoDerrubada(Exception a_excecao) {
            // Walks the whole InnerException chain, since Npgsql often wraps the real cause.
            for (Exception Atual = a_excecao; Atual != null; Atual = Atual.InnerException) {
                PostgresException Pg = Atual as PostgresException;
                if (Pg != null && Pg.SqlState == SqlStateSessaoDerrubada) {
                    return true;
                }

                System.Net.Sockets.SocketException Soc = Atual as System.Net.Sockets.SocketException;
                if (Soc != null && (Soc.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionReset ||
                                    Soc.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionAborted)) {
                    return true;
                }

                // Message text is matched as a fallback for I/O failures that carry neither a
                // SQLSTATE nor a socket error.
                if (!string.IsNullOrEmpty(Atual.Message) &&
                    (Atual.Message.IndexOf("writing to stream", StringComparison.OrdinalIgnoreCase) >= 0 ||
                     Atual.Message.IndexOf("reading from stream", StringComparison.OrdinalIgnoreCase) >= 0)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Notifica o usuário da desconexão e encerra a aplicação. Idempotente: roda só uma vez mesmo se várias
        /// queries falharem em paralelo durante a desconexão.
        /// </summary>
        public static void Notificar() {
            // Only the flag is set under the lock; the alert is shown outside it so other threads
            // are not blocked by the modal dialog.
            lock (Trava) {
                if (JaNotificado) {
                    return;
                }
                JaNotificado = true;
            }

            try {
                Dalnovio.Common.Utils.GUI.AlertMessage(MensagemDesconexao);
            } catch {
                // se não houver UI disponível (contexto headless), apenas encerra
            }

            // Application.Exit closes the forms and ends the message loop instead of killing the
            // process at once, so code after the caller still runs.
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Combina detecção + notificação em um único passo. Retorna true se a exceção foi tratada como desconexão
        /// (e o processo já está em encerramento) - o caller deve evitar processar o erro normalmente.
        /// </summary>
        public static bool TratarSeDesconexao(Exception a_excecao) {
            // Returns false without side effects so the caller handles ordinary errors as usual.
            if (!EhConexaoDerrubada(a_excecao)) {
                return false;
            }
            Notificar();
            return true;
        }
    }
}
