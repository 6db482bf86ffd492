// The shell (Dalnovio.Framework.CoreApplication): login by form and by the ERP command line, the licence check with no
// licence, the window with the login form, and behind the login (through
// CoreApplicationAuthenticationController, as the licence blocks the rest): logout, switching the
// grupo empresarial, profile permissions saved through EF, favourites and recents, the session
// monitor and the contracted-users limit.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CoreApplicationStart;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.ViewInfo;
using Npgsql;
using TestSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovio.Framework.CoreApplication.Tests
{
    public class CoreApplicationTests
    {
        /// <summary>
        /// Ids of the seeded grupo empresarial, profile and user rows. The SQL checks and cleanups
        /// below filter ns tables on them, and the finally blocks use them to put the seeded state
        /// back.
        /// </summary>
        const string Grupo = "6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01", Perfil = "6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a04", Usuario = "6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a05";
        /// <summary>
        /// Base directory of the test run, where Ini() writes dalnovio.ini and where Start finds
        /// CoreApplicationStart.exe and saves the screenshot.
        /// </summary>
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Set together with view on the first View() call and then shared by all tests, so a test
        /// that reads app (its routes or Opened list) must call View() first.
        /// </summary>
        static TestApplication app;
        static CoreApplicationViewLayout view;

        /// <summary>
        /// Session of the process-wide singleton; tests read its user and grupo after a login and
        /// expect a null user after logout.
        /// </summary>
        static DataBaseSession Session => SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession();

        static DataBaseIniFileModel Ini()
        {
            File.WriteAllText(Path.Combine(Folder, "dalnovio.ini"), "[Conexao Default]\nProvider=PostgreSQL\nServidor=127.0.0.1\nDatabase=" + TestDatabase.Name + "\nPorta=5432\n");
            var manager = new DataBaseIniFileManager();
            manager.Init();
            return manager.GetModel(0);
        }

        /// <summary>
        /// Signs the seeded ADMIN user in through the controller with the connection from Ini(),
        /// without the login form; callers ignore the returned user and read the session instead.
        /// </summary>
        static UsuarioEntity Login() => CoreApplicationAuthenticationController.Validate("ADMIN", "admin", Ini(), true);

        // The shell's window for the test application, built once (its events stay registered).
        static CoreApplicationViewLayout View()
        {
            // app and view are only assigned here, together; the cast takes the value Run returns
            // as the shell's window.
            if (view == null) { app = new TestApplication(); view = (CoreApplicationViewLayout)CoreApplicationMain.Run(app); }
            return view;
        }

        /// <summary>
        /// Ribbon button by caption, looked up only in the first group of the first page; First
        /// throws when no link has that caption, which fails the calling test.
        /// </summary>
        static BarItem Item(string caption) => View().Ribbon.Pages[0].Groups[0].ItemLinks.First(l => l.Caption == caption).Item;

        /// <summary>
        /// Opens a new connection per call as the test role and returns the first column of the
        /// first row. Several statements separated by semicolons run in one call. count(*) comes
        /// back as a long, which is why the asserts compare with 1L and 0L.
        /// </summary>
        static object Sql(string sql)
        {
            using (var conn = new NpgsqlConnection($"Host=127.0.0.1;Port=5432;Database={TestDatabase.Name};Username={TestDatabase.Role};Password={TestDatabase.Password}"))
            {
                conn.Open();
                using (var command = new NpgsqlCommand(sql, conn)) return command.ExecuteScalar();
            }
        }

        // CoreApplicationStart.exe (the shell for TestApplication) with these arguments; the lines it
        // prints until one matches (or it ends), within a minute; a window still open is taken as
        // a screenshot (janela.png) where ImageMagick is there.
        static string Start(string arguments, Func<string, bool> until)
        {
            Ini();
            // The executable runs under mono; UseShellExecute must be false for standard output to
            // be redirected.
            var info = new ProcessStartInfo("mono", Path.Combine(Folder, "CoreApplicationStart.exe") + " " + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["START_CLOSE_DIALOGS"] = "1";
            using (var start = Process.Start(info))
            {
                var output = new System.Text.StringBuilder();
                // Reads on a background task until the output ends or a line satisfies until. The
                // matching line is not appended, so the returned text never contains it.
                var read = System.Threading.Tasks.Task.Run(() => { string line; while ((line = start.StandardOutput.ReadLine()) != null && !until(line)) output.AppendLine(line); });
                // Waits at most 60000 ms; done is false only when neither the end of output nor a
                // matching line came within that minute.
                bool done = read.Wait(60000);
                // The screenshot is taken only after a successful read while the process is still
                // running, two seconds later, and only where /usr/bin/import exists.
                if (done && !start.HasExited && File.Exists("/usr/bin/import")) { System.Threading.Thread.Sleep(2000); Process.Start("import", "-window root " + Path.Combine(Folder, "janela.png")).WaitForExit(); }
                // Kills the process whenever it is still running, so no shell window stays open
                // into the next test.
                if (!start.HasExited) start.Kill();
                // On a timeout the assertion fails and shows the lines collected so far as its
                // message.
                Assert.True(done, output.ToString());
                return output.ToString();
            }
        }

        [Fact]
        public void LoginFormSignsInAfterRefusingAWrongPassword()
        {
            Ini();
            var form = new CoreApplicationViewFormAuthentication(false);
            int step = 0;
            // Clicks run after the timer's tick, so the timer goes on closing the message boxes.
            var seen = Dialogs.Run(() => form.ShowDialog(), f =>
            {
                // Only the login form drives the steps; any other window, such as the refusal
                // message, gets true. Step 0 queues the wrong attempt and moves to 1, and the
                // queued action sets 2 only after its click returns. Step 2 queues the right
                // password and moves to 3. Steps 1 and 3 queue nothing, so each attempt runs once.
                if (f != form) return true;
                if (step == 0) { step = 1; form.BeginInvoke(new Action(() => { form.te_user.Text = "ADMIN"; form.te_password.Text = "errada"; form.sb_confirm.PerformClick(); step = 2; })); }
                else if (step == 2) { step = 3; form.BeginInvoke(new Action(() => { form.te_password.Text = "admin"; form.sb_confirm.PerformClick(); })); }
                return false;
            });

            // The refusal of the wrong password must have shown this text before the second
            // attempt succeeded.
            Assert.Contains(seen, s => s.Contains("Não foi possível realizar o login. Mensagem original:"));
            Assert.Equal("ADMIN", Session.User.Codigo);
            Assert.Equal("01", Session.GrupoEmpresarial.Codigo);
            Assert.Equal("0101", SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().estabelecimentos.Single().codigo);
            // After the login the profile is expected to have one access row per module operation
            // that Modulos_Operacoes counts; the cast matches the long that Sql returns.
            Assert.Equal((long)Modulos_Operacoes.getQuantidadeTotal(), Sql($"select count(*) from ns.acessosperfisusuarios where perfilusuario = '{Perfil}'"));
        }

        [Fact]
        public void ErpCommandLineSignsInAndTheProgramEndsWithoutALicence()
        {
            // until never matches, so the output is read until the program ends. The expected
            // lines show that the command-line login went through and that the licence alert
            // appeared.
            var output = Start("/usuario ADMIN /senha " + TestDatabase.Password + " /conexao 0", line => false);
            Assert.Contains("janela: Alerta: Nenhum usuário disponível para esse módulo!", output);
            Assert.Contains("usuario: ADMIN", output);
        }

        [Fact]
        public void WindowShowsTheLoginForm()
        {
            // Returns once a line starts with "janela: Autenticação". Start's own assertion
            // requires the read to finish within a minute.
            Start("", line => line.StartsWith("janela: Autenticação"));
        }

        [Fact]
        public void LogoutEndsTheSessionAndDisablesTheRoutes()
        {
            Login();
            // After the Logout button the session user and the entidade empresarial are expected
            // to be null, route buttons disabled and Login enabled again.
            Item("Logout").PerformClick();

            Assert.Null(Session.User);
            Assert.Null(SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent());
            Assert.False(Item("Clientes").Enabled);
            Assert.True(Item("Login").Enabled);
        }

        [Fact]
        public void SwitchingTheGrupoEmpresarialLoadsItsSessionAndKeepsItForTheNextLogin()
        {
            // Seeds grupo 02 with one empresa and its estabelecimento 0201. The finally block
            // deletes them child first (estabelecimento, empresa, grupo) and points ultimogrupo
            // back to the seeded grupo, which the switch overwrites.
            Sql(@"insert into ns.gruposempresariais values ('7a000000-0000-0000-0000-000000000001', '02', 'Segundo Grupo');
                  insert into ns.empresas (empresa, grupoempresarial, codigo, tipoidentificacao) values ('7a000000-0000-0000-0000-000000000002', '7a000000-0000-0000-0000-000000000001', '02', 1);
                  insert into ns.estabelecimentos (estabelecimento, codigo, empresa) values ('7a000000-0000-0000-0000-000000000003', '0201', '7a000000-0000-0000-0000-000000000002')");
            try
            {
                View();
                Login();
                // Assigning code 02 to the lookup is what switches the grupo. The session is
                // expected to hold grupo 02 with its single estabelecimento, and the user's
                // ultimogrupo to store the new grupo's id.
                SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().LookupEdit.EditValue = "02";

                Assert.Equal("02", Session.GrupoEmpresarial.Codigo);
                Assert.Equal("0201", Session.Estabelecimentos.Single().Codigo);
                Assert.Equal("7a000000-0000-0000-0000-000000000001", Sql($"select ultimogrupo::text from ns.usuarios where usuario = '{Usuario}'"));
            }
            finally
            {
                Sql($@"update ns.usuarios set ultimogrupo = '{Grupo}' where usuario = '{Usuario}';
                      delete from ns.estabelecimentos where codigo = '0201'; delete from ns.empresas where codigo = '02'; delete from ns.gruposempresariais where codigo = '02'");
            }
        }

        [Fact]
        public void SwitchingTheGrupoEmpresarialKeepsTheProfilesRestrictions()
        {
            Sql(@"insert into ns.gruposempresariais values ('7a000000-0000-0000-0000-000000000001', '02', 'Segundo Grupo');
                  insert into ns.empresas (empresa, grupoempresarial, codigo, tipoidentificacao) values ('7a000000-0000-0000-0000-000000000002', '7a000000-0000-0000-0000-000000000001', '02', 1);
                  insert into ns.estabelecimentos (estabelecimento, codigo, empresa) values ('7a000000-0000-0000-0000-000000000003', '0201', '7a000000-0000-0000-0000-000000000002')");
            try
            {
                View();
                Login();
                // Deactivates one access row of the profile after the login and before the switch.
                // The test expects Clientes to stay disabled afterwards, so the switch must apply
                // the profile's restrictions as stored in the database.
                Sql($"update ns.acessosperfisusuarios set ativado = false where perfilusuario = '{Perfil}' and sistema = 29 and modulo = 0 and acesso = 0");
                SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().LookupEdit.EditValue = "02";

                Assert.False(Item("Clientes").Enabled);
            }
            finally
            {
                // Re-enables every access row of the profile, not only the one changed, then
                // undoes the seeding as in the previous test.
                Sql($@"update ns.acessosperfisusuarios set ativado = true where perfilusuario = '{Perfil}';
                      update ns.usuarios set ultimogrupo = '{Grupo}' where usuario = '{Usuario}';
                      delete from ns.estabelecimentos where codigo = '0201'; delete from ns.empresas where codigo = '02'; delete from ns.gruposempresariais where codigo = '02'");
            }
        }

        [Fact]
        public void ProfilePermissionsAreSavedThroughEntityFramework()
        {
            Login();
            var form = new AcessoPerfisUsuarios(Guid.Parse(Perfil));
            try
            {
                // The Sistema/Alterar entry is changed in memory before the form is shown. Gravar
                // is then found by walking all nested controls, since it may sit inside
                // containers.
                form.ListagemAcessoPerfilUsuario.Single(a => a.modulo == (int)ModuloAcessoPerfilUsuario.Sistema && a.acesso == (int)OperacaoAcessoPerfilUsuario.Alterar).ativado = false;
                form.Show();
                Controls(form).OfType<SimpleButton>().Single(b => b.Text == "Gravar").PerformClick();

                // The row stored with modulo 0 and acesso 2 must now read false, and a new
                // permission controller must deny Sistema/Alterar. The finally block turns every
                // row of the profile back on.
                Assert.Equal(false, Sql($"select ativado from ns.acessosperfisusuarios where perfilusuario = '{Perfil}' and modulo = 0 and acesso = 2"));
                Assert.False(new AcessoPerfilUsuarioController().TemPermissao(ModuloAcessoPerfilUsuario.Sistema, OperacaoAcessoPerfilUsuario.Alterar));
            }
            finally { Sql($"update ns.acessosperfisusuarios set ativado = true where perfilusuario = '{Perfil}'"); }
        }

        /// <summary>
        /// Depth first: each child comes before its own descendants, recursively through the whole
        /// tree.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Controls(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        // A right click on the link of a route in a group of the favourites and recents pane, as the
        // user opens its menu.
        static void RightClick(NavBarGroup group, string caption)
        {
            var nav = View().navBarControl;
            var link = group.ItemLinks.Single(l => l.Item.Caption == caption);
            // The link's screen bounds come from the control's private viewInfo field, read by
            // reflection.
            var bounds = ((NavBarViewInfo)typeof(NavBarControl).GetField("viewInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(nav)).GetLinkInfo(link).Bounds;
            // Calls the protected mouse handlers 5 pixels inside the link's top-left corner: first
            // a move with no button so the link is under the pointer, then a right-button press on
            // it.
            foreach (var name in new[] { "OnMouseMove", "OnMouseDown" })
                typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(nav, new object[] { new MouseEventArgs(name == "OnMouseMove" ? MouseButtons.None : MouseButtons.Right, 1, bounds.X + 5, bounds.Y + 5, 0) });
        }

        [Fact]
        public void FavouritesAndRecentsAreStoredAndRemoved()
        {
            // Removes the user's stored recents and favourites so that the counts start from zero.
            Sql($"delete from ns.recentes where id_group = '{Usuario}'; delete from ns.favoritos where id_group = '{Usuario}'");
            View();
            Login();
            var routes = app.GetRoutes();
            var favourites = SimpleSingleton<FavoriteRecentSingleton>.GetInstance();
            // Clears the singleton and initializes it again with this application's routes and the
            // shared view, so rows from earlier tests don't carry over.
            favourites.Clear();
            favourites.Init(routes, view);
            // The route id is stored without braces, so the braces are trimmed from the route
            // constant.
            string clientes = $"id_group = '{Usuario}' and id_route = '{TestApplication.RouteClientes.Trim('{', '}')}'";

            // One click is expected to open the route once and record exactly one recent row.
            Item("Clientes").PerformClick();
            Assert.Equal(new[] { "Clientes" }, app.Opened);
            Assert.Equal(1L, Sql("select count(*) from ns.recentes where " + clientes));

            // The favourite is added from the recent link's menu, then removed from the favourite
            // link's menu, and the recent from its own menu.
            RightClick(view.navBarGroupRecente, "Clientes");
            view.bi_recente_adicionar_favorito.PerformClick();
            Assert.Equal(1L, Sql("select count(*) from ns.favoritos where " + clientes));

            RightClick(view.navBarGroupFavorito, "Clientes");
            view.bi_favorito_remover.PerformClick();
            RightClick(view.navBarGroupRecente, "Clientes");
            view.bi_recente_remover.PerformClick();
            // Hides both popup menus left open by the right clicks before the final checks.
            view.pm_recentes.Hide();
            view.pm_favoritos.Hide();
            Assert.Equal(0L, Sql("select count(*) from ns.favoritos where " + clientes));
            Assert.Equal(0L, Sql("select count(*) from ns.recentes where " + clientes));
            Assert.Empty(view.navBarGroupFavorito.ItemLinks);
        }

        [Fact]
        public void SessionMonitorKeepsTheLoginActiveUntilItEnds()
        {
            Login();
            // Counts this machine's row for this user and system in the table of active logins.
            string mine = $"select count(*) from ns.loginsativos where usuario = '{Usuario}' and sistema = 'nsjLocacoes' and maquina = '{Environment.MachineName}'";
            // Encerrar runs in finally so the row is removed even when the assertion fails;
            // afterwards the count must be zero.
            CoreApplicationSessaoUsuarioController.Iniciar(View());
            try { Assert.Equal(1L, Sql(mine)); }
            finally { CoreApplicationSessaoUsuarioController.Encerrar(); }
            Assert.Equal(0L, Sql(mine));
        }

        [Fact]
        public void ContractedUsersLimitCountsTheOtherActiveLogins()
        {
            Login();
            // With only this session's login a limit of 1 is expected to pass.
            Assert.True(CoreApplicationSessaoUsuarioController.ValidarLimiteUsuariosContratados(1));

            // A second login from another machine makes two active logins against a limit of 1,
            // which must show the limit message.
            Sql($"insert into ns.loginsativos (usuario, sistema, maquina) values ('{Usuario}', 'nsjLocacoes', 'outra-maquina')");
            try
            {
                bool allowed = true;
                var seen = Dialogs.Run(() => allowed = CoreApplicationSessaoUsuarioController.ValidarLimiteUsuariosContratados(1));
                Assert.Contains(seen, s => s.Contains("1 usuários simultâneos contratada"));
                // The expected result depends on today's date against a fixed cutoff. Before it,
                // allowed stays true even though the message is shown; from it on, allowed must be
                // false.
                Assert.Equal(DateTime.Today < new DateTime(2027, 2, 1), allowed);
            }
            finally { Sql("delete from ns.loginsativos where maquina = 'outra-maquina'"); }
        }
    }
}
