/*
 * Logs a user into PostgreSQL and fills the shared session state. Validate with a connection model
 * opens a connection under a per-database user name and checks it. It then finds the UsuarioEntity
 * by login and encoded password and calls InitSession to copy the session data and refresh access
 * profiles. Next it loads establishments, their companies and those companies' groups into
 * SessionEntidadeEmpresarialSingleton, picks the current entity and registers a provider for its
 * id. The Expression methods read that current entity to build IN or equals conditions, so they
 * need a prior successful login.
 */
using Dalnovio.Framework.Yoda;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;

namespace Dalnovio.Framework.CoreApplication
{
    public static class CoreApplicationAuthenticationController
    {
        /// <summary>
        /// Clears the session first so nothing from a previous user survives, then copies each part
        /// of CoreApplicationSessionRepository.GetSession onto the shared session and stores the
        /// connection settings in DadosConexao. It reads through a repository, so the connection
        /// and SQL constructor must already be set up, as Validate does before calling it.
        /// </summary>
        public static void InitSession(Guid a_id_usuario, Guid? a_id_entidade_empresarial, DataBaseIniFileModel a_ini_file)
        {
            ClearSession();

            CoreApllicationSessionResultSet a_session = CoreApplicationSessionRepository.GetSession(a_id_usuario, a_id_entidade_empresarial);

            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User = a_session.Usuario;
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().PerfilUsuario = a_session.PerfilUsuario;
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().EntidadeEmpresarial = a_session.EntidadeEmpresarial;
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoEmpresarial = a_session.GrupoEmpresarial;
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Empresas = a_session.Empresas;
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Estabelecimentos = a_session.Estabelecimentos;
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Conjuntos = a_session.Conjuntos;
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().GrupoFavorito = a_session.GrupoFavorito;
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao = a_ini_file;

            //Setando a sessão para refletir qualquer alteração do operador.
            PerfilUsuarioController controller = new PerfilUsuarioController();

            controller.AtualizaPerfisDeAcesso();

        }

        public static void ClearSession()
        {
            SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().Clear();
        }


        /// <summary>
        /// The two empty-input checks throw their own messages before the try. Every later failure,
        /// including bad connection credentials or a missing user, is rethrown as a new Exception
        /// whose message embeds the original one. When codificar is false the password is used as
        /// given.
        /// </summary>
        public static UsuarioEntity Validate(string a_user, string a_password, DataBaseIniFileModel a_iniModel, bool codificar)
        {
            if (string.IsNullOrEmpty(a_user))
            {
                throw new Exception("O usuário precisa ser informado.");
            }

            if (string.IsNullOrEmpty(a_password))
            {
                throw new Exception("A senha precisa ser informada.");
            }

            try
            {
                String SenhaCodificada = a_password;

                // The same text serves as the database password and as the value compared with
                // senha below. The database login is DataBase + "_" + the lowercased user, so
                // DataBase "erp" and user "JOAO" give "erp_joao".
                if (codificar)
                    SenhaCodificada = MiscelaniaCriprografia.Codificar(a_password);

                // Abrindo a base de dados
                SimpleSingleton<Common.Database.DataBaseConnSingleton>.GetInstance().StartConn(
                    new Common.Database.DataBaseConnBuilder<Common.Database.DataBaseConnPostgreSQLAdapter>()
                        .SetDataBase(a_iniModel.DataBase)
                        .SetServer(a_iniModel.Server)
                        .SetPort(a_iniModel.Port)
                        .SetUser(a_iniModel.DataBase+"_"+a_user.ToLower())
                        .SetPassword(SenhaCodificada)
                        .Build()
                    );

                // Set before any repository in this method or in InitSession runs a query.
                SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().SetConstructor(new YodaSQLConstrutorPostgreSQLAdapter());

                try {

                    // Open is what checks the server and credentials, so a failure surfaces here
                    // and is wrapped by the outer catch. The finally leaves the connection closed
                    // either way.
                    SimpleSingleton<Dalnovio.Common.Database.DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection().Close();
                    SimpleSingleton<Dalnovio.Common.Database.DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection().Open();

                } finally {

                    SimpleSingleton<Dalnovio.Common.Database.DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection().Close();
                }

                UsuarioEntity user = null;
                using (YodaRepository<UsuarioEntity> repository = new YodaRepository<UsuarioEntity>(false))
                {
                    // Login is compared as typed, while the database user name above was
                    // lowercased.
                    user = repository.RetriveOne(x => x.login == a_user && x.senha == SenhaCodificada);
                    if (user == null)
                    {
                        throw new Exception("Usuário não encontrado na base de dados.");
                    }

                    // user.ultimogrupo becomes the session's enterprise entity id and may be null.
                    InitSession(user.usuario, user.ultimogrupo, a_iniModel);
                }


                // Each step filters by ids collected in the step before: every establishment, then
                // the companies they point to, then those companies' groups.
                List<SessionEstabelecimentoEntity> ests;
                using (var repository = new YodaRepository<SessionEstabelecimentoEntity>(false))
                {
                    ests = repository.RetriveAll();
                }
                List<Guid> id_empresas = (from SessionEstabelecimentoEntity est in ests
                                          select est.empresa).ToList();


                List<SessionEmpresaEntity> emps;
                using (YodaRepository<SessionEmpresaEntity> repository2 = new YodaRepository<SessionEmpresaEntity>(false))
                {
                    emps = repository2.RetriveAll(emp => id_empresas.Contains(emp.empresa));
                }
                List<Guid?> id_grupos = (from SessionEmpresaEntity emp in emps
                                        select emp.grupoempresarial).ToList();

                List<SessionGrupoEmpresarialEntity> grups;
                using (YodaRepository<SessionGrupoEmpresarialEntity> repository3 = new YodaRepository<SessionGrupoEmpresarialEntity>(false))
                {
                    grups = repository3.RetriveAll(grup => id_grupos.Contains(grup.grupoempresarial));
                }
                SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().SetRange(grups, emps, ests);
                // Falls back to Guid.Empty when InitSession left EntidadeEmpresarial null.
                SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().SetCurrent(SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().EntidadeEmpresarial == null ? Guid.Empty : SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().EntidadeEmpresarial.Id);

                // The lambda runs on each call, so it follows later SetCurrent changes and yields
                // null when there is no current entity.
                SimpleSingleton<Common.Database.SessionContextSingleton>.GetInstance().GrupoEmpresarialProvider = () => SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent()?.id;


                

                return user;
            }
            catch (Exception ex)
            {
                throw new Exception("Não foi possível realizar o login. Mensagem original: '"+ex.Message+"'");
            }
        }

        /// <summary>
        /// Checks credentials only. It always encodes the password, uses whatever connection is
        /// already set up and touches no session state, but still throws when no user matches.
        /// </summary>
        public static UsuarioEntity Validate(string a_user, string a_password)
        {
            String SenhaCodificada = MiscelaniaCriprografia.Codificar(a_password);
            UsuarioEntity user = null;
            using (YodaRepository<UsuarioEntity> repository = new YodaRepository<UsuarioEntity>(false))
            {
                user = repository.RetriveOne(x => x.login == a_user && x.senha == SenhaCodificada);
                if (user == null)
                {
                    throw new Exception("Usuário não encontrado na base de dados.");
                }
                
            }
            return user;
        }

        /// <summary>
        /// Requires a current entity, since a null from GetCurrent() makes the member access throw.
        /// Each establishment's codigo or id text goes through ToQuotedStr, and the results are
        /// comma-joined inside parentheses. Two establishments give "(q1,q2)", with q1 and q2 the
        /// quoted values, and none gives "()".
        /// </summary>
        public static IYodaExpCondition ExpressionForEstabelecimento<Entity>(string field, bool useCodigo = false) where Entity : YodaEntity, new()
        {
            string condition = string.Join(","
                , from SessionEstabelecimentoEntity est in SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().estabelecimentos
                  select MiscelaniaExtensionString.ToQuotedStr(useCodigo ? est.codigo : est.estabelecimento.ToString()));

            return new YodaExpConditionIn<Entity>(field, "(" + condition + ")");
        }


        /// <summary>
        /// Same pattern over the current entity's empresas, quoting each company id.
        /// </summary>
        public static IYodaExpCondition ExpressionForEmpresa<Entity>(string field) where Entity : YodaEntity, new()
        {
            List<string> ids = (from SessionEmpresaEntity emp in SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().empresas
                                select MiscelaniaExtensionString.ToQuotedStr(emp.empresa)).ToList();

            string condition = string.Join(",", ids); 

            return new YodaExpConditionIn<Entity>(field, "(" + condition + ")");
        }

        /// <summary>
        /// Compares the field with the current entity's own quoted id.
        /// </summary>
        public static IYodaExpCondition ExpressionForGrupoEmpresarial<Entity>(string field) where Entity : YodaEntity, new()
        {
            string condition = MiscelaniaExtensionString.ToQuotedStr(SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id);

            return new YodaExpConditionEquals<Entity>(field, condition);
        }
    }
}
