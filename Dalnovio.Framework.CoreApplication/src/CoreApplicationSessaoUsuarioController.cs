/*
 * Enforces a limit on concurrent logins and keeps a heartbeat row for this user and machine in
 * ns.loginsativos, watched over by a dedicated PostgreSQL connection.
 * ValidarLimiteUsuariosContratados is a one-off check before entry. Iniciar then opens the
 * sentinel connection, writes the first heartbeat and starts a single-shot 15-second timer whose
 * handler probes the sentinel, refreshes the heartbeat and re-arms itself. When a probe fails, the
 * handler either reconnects or, if the server is reachable but reports this session as terminated,
 * tears everything down and notifies the form on its UI thread. All static state is guarded by
 * Sincronizador. Encerrar, which also runs on application exit, deletes the heartbeat row so the
 * seat is freed at once.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Timers;
using System.Windows.Forms;

namespace Dalnovio.Framework.CoreApplication
{
    public static class CoreApplicationSessaoUsuarioController
    {
        /// <summary>
        /// SQLSTATE compared with PostgresException.SqlState, including inner exceptions, to tell a
        /// server-side termination of this session apart from other failures.
        /// </summary>
        private const string SqlStateSessaoDerrubada = "57P01";
        /// <summary>
        /// Written to and filtered on the sistema column, so counts and cleanup only see rows of
        /// this application.
        /// </summary>
        private const string Sistema = "nsjLocacoes";
        private const int IntervaloVerificacaoMs = 15000;
        /// <summary>
        /// Counts distinct (usuario, maquina) pairs with a heartbeat in the last minute, excluding
        /// the caller's own pair. Several windows of one user on one machine therefore count once,
        /// and the caller is never counted. The second column is true once the current date reaches
        /// the fixed cutoff written in the query.
        /// </summary>
        private const string SqlContagemLogados =
            "SELECT (SELECT COUNT(*) FROM (SELECT 1 FROM ns.loginsativos WHERE sistema = @sistema AND ultimaatualizacao >= now() - INTERVAL '1 minutes' AND (usuario <> @usuario OR maquina <> @maquina) GROUP BY usuario, maquina) t)::integer AS logados, (now()::date >= DATE '2027-02-01') AS bloqueio";
        /// <summary>
        /// With a 15-second heartbeat, a live session refreshes its row about 8 times in these 2
        /// minutes (120 / 15), so only sessions that stopped beating are removed.
        /// </summary>
        private const string SqlExclusaoInativos =
            "DELETE FROM ns.loginsativos WHERE sistema = @sistema AND ultimaatualizacao <= now() - INTERVAL '2 minutes'";
        /// <summary>
        /// Used both as the connect timeout when probing the server and as the command timeout of
        /// the logout delete.
        /// </summary>
        private const int TimeoutTesteServidorSegundos = 5;
        private const int TimeoutComandoKeepAliveSegundos = 10;
        /// <summary>
        /// Guards every static field below. The timer handler runs on a thread-pool thread, so the
        /// handler and the public methods take this lock before reading or swapping state.
        /// </summary>
        private static readonly object Sincronizador = new object();

        /// <summary>
        /// Long-lived unpooled connection used only for probes and heartbeats; it is replaced by
        /// TentarRestabelecerSentinela and closed by EncerrarInterno.
        /// </summary>
        private static NpgsqlConnection Sentinela;
        /// <summary>
        /// A new instance is created on each Iniciar; handlers compare their sender with it to
        /// ignore ticks from a timer that has been replaced.
        /// </summary>
        private static System.Timers.Timer Watchdog;
        /// <summary>
        /// Form whose UI thread receives the termination notice.
        /// </summary>
        private static Form View;
        /// <summary>
        /// Group id passed to ns.iniciarsessao on each new sentinel; Guid.Empty is sent as NULL.
        /// </summary>
        private static Guid GrupoEmpresarialAuditoria;

        //Variáveis utilizadas por este controller para o registo de login dos usuários no sistema
        private static Guid UsuarioLogado;
        private static string Maquina;
        /// <summary>
        /// Key of this session's row in ns.loginsativos, new on each Iniciar; Guid.Empty means
        /// there is no row to touch or delete.
        /// </summary>
        private static Guid LoginAtivo;
        /// <summary>
        /// False when no user is logged in, or after a class 42 error; ManterLoginAtivo then does
        /// nothing.
        /// </summary>
        private static bool KeepAliveHabilitado;
        /// <summary>
        /// Ensures the ApplicationExit handler is attached only once across repeated Iniciar calls.
        /// </summary>
        private static bool SaidaAplicacaoRegistrada;
        /// <summary>
        /// True only between a successful Iniciar and the next teardown; the timer paths check it
        /// before acting.
        /// </summary>
        private static bool Ativo;

        //Metodo que verifica a quantidade máxima de usuários contratados pode estar ativos ao mesmo tempo
        public static bool ValidarLimiteUsuariosContratados(Int32 a_usuariosContratados)
        {
            //Caso as variáveis do registro de login não estejam preenchidas a sessão não será monitorada
            try
            {
                // Without a session user there is nothing to count, so entry is allowed.
                Guid l_usuario = ObterUsuarioLogado();
                if (l_usuario == Guid.Empty)
                    return true;

                // Each pass re-reads the count; the loop ends only by returning, and Retry starts
                // another pass.
                while (true)
                {
                    Int32 l_logados;
                    bool l_bloqueio;
                    string l_mensagem;

                    using (NpgsqlConnection l_conexao = new NpgsqlConnection(MontarConnectionString().ConnectionString))
                    {
                        l_conexao.Open();
                        // Rows older than two minutes are purged before counting, while the count
                        // itself only looks at the last minute.
                        ExcluirLoginsInativos(l_conexao);

                        using (NpgsqlCommand l_comando = new NpgsqlCommand(SqlContagemLogados, l_conexao))
                        {
                            l_comando.Parameters.Add("sistema", NpgsqlDbType.Varchar).Value = Sistema;
                            l_comando.Parameters.Add("usuario", NpgsqlDbType.Uuid).Value = l_usuario;
                            // Must match what ManterLoginAtivo stores (the same truncation by
                            // ObterMaquina), so that the caller's own rows are excluded.
                            l_comando.Parameters.Add("maquina", NpgsqlDbType.Varchar).Value = ObterMaquina();

                            using (NpgsqlDataReader l_leitor = l_comando.ExecuteReader())
                            {
                                // The query selects scalar subqueries without a FROM clause, so it
                                // always yields exactly one row.
                                l_leitor.Read();
                                l_logados = l_leitor.GetInt32(0);
                                l_bloqueio = l_leitor.GetBoolean(1);
                            }
                        }
                    }

                    // Example: with 5 contracted and 4 others logged in, 4 < 5, so entry is
                    // allowed and the caller becomes the fifth. With 5 others, or with 0 or fewer
                    // contracted, the checks below run.
                    if (a_usuariosContratados > 0 && l_logados < a_usuariosContratados)
                        return true;

                    // Before the cutoff date the limit only warns. The message counts the caller
                    // too (5 others are shown as 6), and entry is still allowed, also when the
                    // contracted count is zero or less.
                    if (!l_bloqueio)
                    {
                        GUI.InfoMessage("O Locações está com " + (l_logados + 1) + " usuários conectados neste momento, acima da quantidade de " + a_usuariosContratados + " usuários simultâneos contratada." + Environment.NewLine + Environment.NewLine + "Para adequar a quantidade de usuários da sua licença, entre em contato com o suporte da Dalnovio até o dia 31/01/2027.");
                        return true;
                    }

                    // Past the cutoff, a contracted count of zero or less gets a short message,
                    // and Retry can never pass the count test above.
                    if (a_usuariosContratados <= 0)
                    {
                        l_mensagem = "Nenhum usuário disponível para esse módulo.";
                    }
                    else
                    {
                        l_mensagem = "Não será possível acessar o Locações porque a quantidade de " + a_usuariosContratados + " usuários simultâneos contratada foi atingida." + Environment.NewLine + Environment.NewLine +
                                     "É necessário que outro usuário saia do sistema para que você possa prosseguir. Caso precise de mais acessos, entre em contato com o suporte da Dalnovio." + Environment.NewLine + Environment.NewLine + "Se algum usuário foi desconectado nos últimos instantes, aguarde 60 segundos e clique em Repetir.";
                    }

                    // Cancel, or closing the box, denies entry. Retry counts again, for example
                    // after another user's row has aged out of the one-minute window.
                    if (MessageBox.Show(l_mensagem, "Alerta", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) != DialogResult.Retry)
                        return false;
                }
            }
            //O catch foi adicionado para que o usuário não fique com acesso bloqueado caso ocorra algum erro ao buscar informações de limite de acessos
            //serão apenas desprezadas e o sistema irá abrir normalmente
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Starts or restarts monitoring for the form. The whole setup runs under the lock, and any
        /// exception is swallowed; if the sentinel cannot open, the controller stays inactive with
        /// no watchdog.
        /// </summary>
        public static void Iniciar(Form a_view)
        {
            try
            {
                lock (Sincronizador)
                {
                    // Tears down a previous session first, deleting its heartbeat row, so a
                    // restart never leaves two timers or two rows for this process.
                    EncerrarInterno();

                    View = a_view;
                    GrupoEmpresarialAuditoria = ObterGrupoEmpresarialAtual();
                    UsuarioLogado = ObterUsuarioLogado();
                    Maquina = ObterMaquina();
                    // A fresh key on each start makes the first heartbeat insert a new row instead
                    // of reusing an old one.
                    LoginAtivo = Guid.NewGuid();
                    KeepAliveHabilitado = UsuarioLogado != Guid.Empty;

                    if (!SaidaAplicacaoRegistrada)
                    {
                        Application.ApplicationExit += EventApplicationExit;
                        SaidaAplicacaoRegistrada = true;
                    }

                    // Reads GrupoEmpresarialAuditoria for the audit call, so it must follow that
                    // assignment; the first heartbeat then runs on this connection.
                    Sentinela = AbrirSentinela();

                    // The first heartbeat inserts the row right away. Its rethrow of a
                    // terminated-session error is swallowed here so startup still completes.
                    try { ManterLoginAtivo(Sentinela); }
                    catch { }

                    Watchdog = new System.Timers.Timer(IntervaloVerificacaoMs);
                    // Single-shot: the Elapsed handler re-arms the timer in its finally block, so
                    // ticks never overlap even when a check takes longer than the interval.
                    Watchdog.AutoReset = false;
                    Watchdog.Elapsed += EventWatchdogElapsed;
                    // Set before Start so that the first tick passes the handler's Ativo check.
                    Ativo = true;
                    Watchdog.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Takes the lock so teardown cannot interleave with the state changes made by a tick.
        /// </summary>
        public static void Encerrar()
        {
            lock (Sincronizador)
            {
                EncerrarInterno();
            }
        }

        /// <summary>
        /// Forces a check almost at once by re-arming the timer with a 1 ms interval; the handler's
        /// finally block restores 15 seconds. Does nothing while inactive.
        /// </summary>
        public static void VerificarAgora()
        {
            lock (Sincronizador)
            {
                if (Ativo && Watchdog != null)
                {
                    Watchdog.Stop();
                    Watchdog.Interval = 1;
                    Watchdog.Start();
                }
            }
        }

        /// <summary>
        /// Attached once by Iniciar, so the heartbeat row is deleted when the application exits.
        /// </summary>
        private static void EventApplicationExit(object a_sender, EventArgs a_args)
        {
            Encerrar();
        }

        /// <summary>
        /// The caller must hold Sincronizador. Clearing Ativo first makes a tick that is already
        /// running skip its reconnect and reschedule. The timer stops before the sentinel closes,
        /// and the row is deleted before LoginAtivo is cleared, because ExcluirLoginAtivo reads it.
        /// A repeated call finds everything null or empty and does nothing further.
        /// </summary>
        private static void EncerrarInterno()
        {
            Ativo = false;

            if (Watchdog != null)
            {
                Watchdog.Stop();
                Watchdog.Dispose();
                Watchdog = null;
            }

            FecharConexao(Sentinela);
            Sentinela = null;
            ExcluirLoginAtivo();
            LoginAtivo = Guid.Empty;
            KeepAliveHabilitado = false;
            View = null;
        }

        /// <summary>
        /// A failure to open propagates to the caller, while a failure in the audit registration is
        /// swallowed inside RegistrarSessaoAuditoria.
        /// </summary>
        private static NpgsqlConnection AbrirSentinela()
        {
            NpgsqlConnection l_conexao = new NpgsqlConnection(MontarConnectionString().ConnectionString);
            l_conexao.Open();
            RegistrarSessaoAuditoria(l_conexao);

            return l_conexao;
        }

        /// <summary>
        /// Copies the application's connection string with pooling off, so each connection is its
        /// own server session and closing it really ends that session. Callers may change Timeout
        /// on the returned builder.
        /// </summary>
        private static NpgsqlConnectionStringBuilder MontarConnectionString()
        {
            NpgsqlConnectionStringBuilder l_builder = new NpgsqlConnectionStringBuilder(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection().ConnectionString);
            l_builder.Pooling = false;

            return l_builder;
        }

        /// <summary>
        /// Accepts null and ignores close errors, so a broken connection cannot interrupt teardown.
        /// </summary>
        private static void FecharConexao(NpgsqlConnection a_conexao)
        {
            if (a_conexao != null)
            {
                try { a_conexao.Close(); }
                catch { }
            }
        }

        /// <summary>
        /// Returns Guid.Empty when there is no current entity or the lookup throws.
        /// </summary>
        private static Guid ObterGrupoEmpresarialAtual()
        {
            try
            {
                SessionEntidadeEmpresarialEntity l_sessao = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();
                return l_sessao == null ? Guid.Empty : l_sessao.id;
            }
            catch { return Guid.Empty; }
        }

        //Metodo que busca o id do usuario logado no sistema
        private static Guid ObterUsuarioLogado()
        {
            SessionModel l_sessaoUsuario = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User;

            // Guid.Empty here makes callers skip monitoring altogether.
            return l_sessaoUsuario != null ? l_sessaoUsuario.Id : Guid.Empty;
        }

        //Metodo que busca nome da maquina que está sendo utilizada
        private static string ObterMaquina()
        {
            string l_maquina = Environment.MachineName;
            // Keeps at most 100 characters, so a 120-character name becomes its first 100.
            return l_maquina.Length > 100 ? l_maquina.Substring(0, 100) : l_maquina;
        }

        //Metodo que inicia a sessão de auditoria no banco de dados para a conexão informada
        private static void RegistrarSessaoAuditoria(NpgsqlConnection a_conexao)
        {
            // Errors are swallowed, so the sentinel still opens when the audit registration fails.
            try
            {
                using (NpgsqlCommand l_comando = new NpgsqlCommand("SELECT ns.iniciarsessao(@grupoempresarial, NULL::uuid, NULL::uuid)", a_conexao))
                {
                    l_comando.Parameters.Add("grupoempresarial", NpgsqlDbType.Uuid).Value = GrupoEmpresarialAuditoria == Guid.Empty ? (object)DBNull.Value : GrupoEmpresarialAuditoria;
                    l_comando.ExecuteScalar();
                }
            }
            catch { }
        }

        //Metodo que registra no banco de dados que este login está ativo
        private static void ManterLoginAtivo(NpgsqlConnection a_conexao)
        {
            // Skipped when no user is set, after a class 42 error, or when there is no session
            // key.
            if (!KeepAliveHabilitado || LoginAtivo == Guid.Empty)
                return;

            try
            {
                Int32 l_linhasAfetadas;

                // Updates first. Zero affected rows means the row does not exist yet (first beat)
                // or was purged as stale, for example after an outage longer than two minutes, and
                // the insert below recreates it under the same key.
                using (NpgsqlCommand l_comando = new NpgsqlCommand("UPDATE ns.loginsativos SET ultimaatualizacao = now() WHERE loginativo = @loginativo", a_conexao))
                {
                    l_comando.CommandTimeout = TimeoutComandoKeepAliveSegundos;
                    l_comando.Parameters.Add("loginativo", NpgsqlDbType.Uuid).Value = LoginAtivo;
                    l_linhasAfetadas = l_comando.ExecuteNonQuery();
                }

                if (l_linhasAfetadas == 0)
                {
                    using (NpgsqlCommand l_comando = new NpgsqlCommand("INSERT INTO ns.loginsativos (loginativo, usuario, sistema, maquina) VALUES (@loginativo, @usuario, @sistema, @maquina)", a_conexao))
                    {
                        l_comando.CommandTimeout = TimeoutComandoKeepAliveSegundos;
                        l_comando.Parameters.Add("loginativo", NpgsqlDbType.Uuid).Value = LoginAtivo;
                        l_comando.Parameters.Add("usuario", NpgsqlDbType.Uuid).Value = UsuarioLogado;
                        l_comando.Parameters.Add("sistema", NpgsqlDbType.Varchar).Value = Sistema;
                        l_comando.Parameters.Add("maquina", NpgsqlDbType.Varchar).Value = Maquina;
                        l_comando.ExecuteNonQuery();
                    }
                }

                // Each heartbeat also purges the stale rows of other sessions of this application.
                ExcluirLoginsInativos(a_conexao);
            }
            catch (PostgresException l_excecao)
            {
                // A terminated-session error is rethrown for the watchdog to handle.
                if (l_excecao.SqlState == SqlStateSessaoDerrubada)
                    throw;

                // Any SQLSTATE starting with 42 turns heartbeats off for the rest of this session.
                // Other Postgres errors are dropped and the next tick retries, while non-Postgres
                // exceptions propagate.
                if (l_excecao.SqlState != null && l_excecao.SqlState.StartsWith("42"))
                    KeepAliveHabilitado = false;
            }
        }

        //Metodo que exclui os login inativos a mais de 2 minutos
        private static void ExcluirLoginsInativos(NpgsqlConnection a_conexao)
        {
            // Throws on failure; each caller handles that in its own way.
            using (NpgsqlCommand l_comando = new NpgsqlCommand(SqlExclusaoInativos, a_conexao))
            {
                l_comando.CommandTimeout = TimeoutComandoKeepAliveSegundos;
                l_comando.Parameters.Add("sistema", NpgsqlDbType.Varchar).Value = Sistema;
                l_comando.ExecuteNonQuery();
            }
        }

        //Metodo que exclui o login ao fechar o sistema, da forma normal o login registrado no bd iria expiar depois de 2 minutos
        private static void ExcluirLoginAtivo()
        {
            if (LoginAtivo == Guid.Empty)
                return;

            try
            {
                // Uses a fresh connection, since the sentinel is already closed by the time
                // teardown gets here. The 2-second connect timeout keeps exit from waiting long on
                // an unreachable server.
                NpgsqlConnectionStringBuilder l_builder = MontarConnectionString();
                l_builder.Timeout = 2;

                using (NpgsqlConnection l_conexao = new NpgsqlConnection(l_builder.ConnectionString))
                {
                    l_conexao.Open();

                    using (NpgsqlCommand l_comando = new NpgsqlCommand("DELETE FROM ns.loginsativos WHERE loginativo = @loginativo", l_conexao))
                    {
                        l_comando.CommandTimeout = TimeoutTesteServidorSegundos;
                        l_comando.Parameters.Add("loginativo", NpgsqlDbType.Uuid).Value = LoginAtivo;
                        l_comando.ExecuteNonQuery();
                    }
                }
            }
            catch { }
        }

        private static void EventWatchdogElapsed(object a_sender, ElapsedEventArgs a_args)
        {
            NpgsqlConnection l_sentinela;

            // The lock is held only to take a snapshot of state. The queries below run outside it,
            // so Encerrar and VerificarAgora are not blocked by a slow server.
            lock (Sincronizador)
            {
                // Ticks from a stopped or replaced timer are ignored.
                if (!Ativo || !ReferenceEquals(a_sender, Watchdog))
                    return;

                l_sentinela = Sentinela;
            }

            bool l_reagendar = true;

            try
            {
                try
                {
                    // A round trip on the sentinel detects a dropped connection even when
                    // heartbeats are disabled.
                    using (NpgsqlCommand l_comando = new NpgsqlCommand("SELECT 1", l_sentinela))
                        l_comando.ExecuteScalar();

                    ManterLoginAtivo(l_sentinela);
                }
                catch (Exception l_excecao)
                {
                    // A termination is trusted only if a fresh connection succeeds; if the server
                    // cannot be reached, the same error leads to a reconnect instead.
                    if (SessaoDerrubadaPeloAdministrador(l_excecao) && ServidorDisponivel())
                    {
                        l_reagendar = false;
                        NotificarSessaoDerrubada(a_sender);
                    }
                    else
                    {
                        // Every other failure replaces the sentinel, and the timer keeps running.
                        TentarRestabelecerSentinela(a_sender);
                    }
                }
            }
            finally
            {
                lock (Sincronizador)
                {
                    // Re-arms only when the session was not terminated and this is still the
                    // current timer. Resetting Interval undoes the 1 ms set by VerificarAgora.
                    if (l_reagendar && Ativo && ReferenceEquals(a_sender, Watchdog))
                    {
                        Watchdog.Interval = IntervaloVerificacaoMs;
                        Watchdog.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Walks the InnerException chain, so a PostgresException wrapped inside another exception
        /// still counts.
        /// </summary>
        private static bool SessaoDerrubadaPeloAdministrador(Exception a_excecao)
        {
            Exception l_atual = a_excecao;

            while (l_atual != null)
            {
                PostgresException l_excecao = l_atual as PostgresException;
                if (l_excecao != null && l_excecao.SqlState == SqlStateSessaoDerrubada)
                    return true;

                l_atual = l_atual.InnerException;
            }

            return false;
        }

        /// <summary>
        /// Opens and immediately closes a throwaway connection with a 5-second connect timeout;
        /// true means the server accepts new sessions.
        /// </summary>
        private static bool ServidorDisponivel()
        {
            try
            {
                NpgsqlConnectionStringBuilder l_builder = MontarConnectionString();
                l_builder.Timeout = TimeoutTesteServidorSegundos;

                using (NpgsqlConnection l_conexao = new NpgsqlConnection(l_builder.ConnectionString))
                    l_conexao.Open();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Clears Sentinela under the lock, then closes the old connection and opens a new one
        /// outside it. Encerrar or Iniciar may run in between, so the state is checked again before
        /// the new connection is installed; a connection that is not installed is closed at the
        /// end. If reopening fails, Sentinela is left null.
        /// </summary>
        private static void TentarRestabelecerSentinela(object a_sender)
        {
            NpgsqlConnection l_sentinelaAntiga;

            lock (Sincronizador)
            {
                if (!Ativo || !ReferenceEquals(a_sender, Watchdog))
                    return;

                l_sentinelaAntiga = Sentinela;
                Sentinela = null;
            }

            FecharConexao(l_sentinelaAntiga);

            NpgsqlConnection l_novaSentinela = null;

            try { l_novaSentinela = AbrirSentinela(); }
            catch { }

            lock (Sincronizador)
            {
                if (l_novaSentinela != null && Ativo && ReferenceEquals(a_sender, Watchdog))
                {
                    Sentinela = l_novaSentinela;
                    l_novaSentinela = null;
                }
            }

            FecharConexao(l_novaSentinela);
        }

        /// <summary>
        /// View is captured before EncerrarInterno nulls it, and the teardown also deletes the
        /// heartbeat row. The notice is posted with BeginInvoke because this runs on the timer's
        /// thread, and it is skipped when the form has no handle or is disposed.
        /// </summary>
        private static void NotificarSessaoDerrubada(object a_sender)
        {
            Form l_view;

            lock (Sincronizador)
            {
                if (!Ativo || !ReferenceEquals(a_sender, Watchdog))
                    return;

                l_view = View;
                EncerrarInterno();
            }

            try
            {
                if (l_view != null && l_view.IsHandleCreated && !l_view.IsDisposed)
                    l_view.BeginInvoke((MethodInvoker)(() => SessaoConexaoHelper.Notificar()));
            }
            catch { }
        }
    }
}
