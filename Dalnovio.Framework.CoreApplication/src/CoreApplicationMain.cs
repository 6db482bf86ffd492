/*
 * Builds and runs the main ribbon window: Run creates the instance, Init fills the caption, icon
 * and ribbon from the ICoreApplication pages, groups and routes, wires events, and returns the
 * form. Login starts only when the window is first shown. It clears any earlier session,
 * authenticates from command-line arguments or a login dialog, then checks the license behind a
 * modal wait window before enabling ribbon items and loading favorites. Ribbon items are enabled
 * in two passes: first by session state, then by profile access rows, which overwrite the first
 * pass. Session data lives in shared singletons, not in this class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;

using DevExpress.XtraBars.Ribbon;

namespace Dalnovio.Framework.CoreApplication
{
    using Dalnovio.Framework.Yoda;
    using System.Collections.Generic;
    using DevExpress.XtraBars;

    public class CoreApplicationMain : YodaAsyncable
    {
        // Propriedades
        private ICoreApplication CoreApplication { get; set; }
        /// <summary>
        /// The main window; Run returns it, and every ribbon and status bar change in this class
        /// targets it.
        /// </summary>
        private CoreApplicationViewLayout View { get; set; }
        /// <summary>
        /// Maps each route Id to the ribbon item created for it; Add throws on a duplicate Id, so
        /// route Ids must be unique across all pages.
        /// </summary>
        private Dictionary<Guid, object> Routes { get; set; }

        /// <summary>
        /// Status bar version item, created lazily by SetAppVersion and null until then.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem bei_version { get; set; }
        /// <summary>
        /// Text editor used by the version item; kept so SetAppVersion registers it with the ribbon
        /// only once.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repo_version { get; set; }

        /// <summary>
        /// Fires when the business-group lookup changes, so the session, ribbon state and open
        /// windows follow the newly chosen group.
        /// </summary>
        private void EventGrupoEmpresarialEditValueChanged(object sender, EventArgs e)
        {
            // When the lookup is cleared, the session is not re-initialised, but controls are
            // still refreshed and child forms still closed.
            if (SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent() != null)
            {
                // Rebuilds the session for the current user and the chosen group on the same
                // connection; a user must already be logged in, since User.Id is read without a
                // null check.
                CoreApplicationAuthenticationController.InitSession(SimpleSingleton<DataBaseSessionSingleton>.
                   GetInstance().GetSession().User.Id,
                   SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id,
                   SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao);

                // Stores the chosen group as the user's last group.
                CoreApplicationSessionRepository.SetUltimoGrupo(SimpleSingleton<DataBaseSessionSingleton>.
                    GetInstance().GetSession().User.Id,
                    SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id);
            }

            // The profile-based pass needs a session user, and it runs after the flag pass so its
            // values overwrite it.
            DisableEnableControls();
            if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User != null)
                DisableEnableControls2();
            RefreshStatusBar();
            // Closes the windows opened under the previous group.
            CloseChildForms();
        }

        private void EventViewShown(object sender, EventArgs e)
        {
            // Login runs here rather than in Init, so authentication dialogs appear only after the
            // main window is on screen.
            Login();
        }

        /// <summary>
        /// Idempotent: the editor and the item are each created and added to the ribbon at most
        /// once, but every call rewrites the shown version.
        /// </summary>
        private void SetAppVersion()
        {
            if (repo_version == null)
            {
                repo_version = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                // Dark grey (RGB 64, 64, 64) text, so the disabled read-only field stays legible.
                repo_version.AppearanceDisabled.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
                repo_version.AppearanceDisabled.Options.UseForeColor = true;
                repo_version.AutoHeight = false;
                repo_version.Name = "repo_version";

                View.RibbonMenuControl.RepositoryItems.Add(repo_version);
            }

            if (bei_version == null)
            {
                DevExpress.XtraBars.BarEditItem version = new DevExpress.XtraBars.BarEditItem();
                version.Caption = "Versão";
                version.Edit = repo_version;
                version.EditWidth = 120;
                // Disabled so the version is shown but cannot be edited.
                version.Enabled = false;
                version.Id = 101;
                version.Name = "bei_version";

                bei_version = version;
                View.RibbonMenuControl.StatusBar.ItemLinks.Add(bei_version);
            }

            // Application.ProductVersion comes from the executing assembly's version attributes.
            bei_version.EditValue = Application.ProductVersion;
        }

        /// <summary>
        /// Writes the user code and "server@database" (for example "srv01@erp") to the status bar;
        /// either field keeps its old value if its source is null.
        /// </summary>
        private void RefreshStatusBar()
        {
            if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User != null)
            {
                this.View.bi_usuario.EditValue = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User.Codigo;
            }

            if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao != null)
            {
                this.View.bi_banco.EditValue = string.Format("{0}@{1}",
                    SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.Server,
                    SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().DadosConexao.DataBase);
            }

            // Restores the version item if it has not been created yet.
            if (bei_version == null || repo_version == null)
                SetAppVersion();
        }


        //Construtores
        private CoreApplicationMain(ICoreApplication a_coreApplication)
        {
            // The instance runs synchronously; ConfigureRecentsFavorites passes this flag on to
            // the favorites singleton.
            base.SetAsync(false);

            this.View = new CoreApplicationViewLayout();
            this.Routes = new Dictionary<Guid, object>();
            this.CoreApplication = a_coreApplication;
        }

        //Métodos
        public static Form Run(ICoreApplication a_coreApplication)
        {
            // Run is the only way to build an instance, because the constructor is private; Init
            // must finish before the form is returned.
            CoreApplicationMain instance = new CoreApplicationMain(a_coreApplication);
            instance.Init();
            // The caller gets the form only; the instance stays alive through the event handlers
            // attached to it.
            return instance.View;
        }


        //Init
        private void Init()
        {
            // Pages must exist before SetAppVersion adds to the status bar, and events are
            // attached before the form can be shown.
            ConfigureCaption();
            ConfigureIcon();
            ConfigurePage();
            RegisterEvents();
            SetAppVersion();
        }

        private void ConfigureIcon()
        {
            // Only Locacoes is supported; any other application type throws NotSupportedException
            // out of Init and Run.
            switch (CoreApplication.GetApplication())
            {
                case ApplicationType.Locacoes:
                    // The HICON returned by GetHicon is wrapped by Icon.FromHandle.
                    this.View.Icon = Icon.FromHandle(((Bitmap)SimpleSingleton<ResourceImage>.GetInstance().ViewForm().CRM()).GetHicon());
                    break;
                default:
                    throw (new NotSupportedException());
            }
        }

        private void RegisterEvents()
        {
            this.View.Shown += new EventHandler(this.EventViewShown);
            this.View.Activated += new EventHandler(this.EventViewActivated);
            // Subscribes to the shared business-group lookup, so changes made anywhere that use it
            // reach this window.
            SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().LookupEdit.EditValueChanged += new EventHandler(this.EventGrupoEmpresarialEditValueChanged);
        }

        private void EventViewActivated(object sender, EventArgs e)
        {
            // Each time the window is activated, the user-session check runs immediately.
            CoreApplicationSessaoUsuarioController.VerificarAgora();
        }

        private void Login()
        {
            // Logging out first means a repeated login from the ribbon starts from an empty
            // session and disabled controls.
            Logout();
            DisableEnableControls();
            try
            {
                string[] args = Environment.GetCommandLineArgs();
                // Launched with more than six arguments, the program reads bank code, user and
                // configuration from positions 2, 4 and 6; index 0 is the executable path.
                if (args.Length > 6)
                {
                    //Usuário logado desde o ERP
                    string codBanco = args[2];
                    string usuario = args[4];
                    string configuracao = args[6];

                    DataBaseIniFileManager dbif = new DataBaseIniFileManager();
                    if (dbif.Init())
                    {
                        // The configuration argument must be numeric, or Convert.ToInt32 throws;
                        // the finally block still runs the license step.
                        DataBaseIniFileModel DBIFMod = dbif.GetModel(Convert.ToInt32(configuracao));

                        // If the INI file fails to initialise, nothing is validated and the user
                        // stays null, so the license check is skipped.
                        CoreApplicationAuthenticationController.Validate(codBanco, usuario, DBIFMod, false);
                    }
                }
                else
                {
                    //Tela de Login
                    CoreApplicationViewFormAuthentication frm = new CoreApplicationViewFormAuthentication(false);
                    frm.ShowDialog();
                }
            }
            finally
            {
                // Licenciamento
                bool fechar = false;
                // The license check runs in finally, so it also runs after failed authentication,
                // but only when a user was actually set.
                if (SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User != null)
                {
                    LicenciamentoController LicControl = new LicenciamentoController();

                    // Temporary Form.
                    Form msg = new Form();
                    msg.ControlBox = false;
                    msg.Text = "Licenciamento";

                    Label lab = new Label();
                    lab.Text = "Verificando a licença, por favor aguarde!" + Environment.NewLine + "Isso pode levar aguns minutos, dependendo da velocidade da internet.";
                    lab.AutoSize = true;
                    lab.BackColor = Color.Transparent;
                    lab.Font = new System.Drawing.Font(lab.Font.FontFamily, 9);

                    msg.FormBorderStyle = FormBorderStyle.FixedDialog;
                    msg.Height = 85;
                    lab.Padding = new Padding(3, 3, 0, 0);
                    msg.Width = 500;
                    msg.Controls.Add(lab);
                    msg.StartPosition = FormStartPosition.CenterScreen;

                    string result = "";
                    // Validation runs inside the Shown handler, so the wait message is painted
                    // first; lab.Refresh forces that paint before the blocking call.
                    msg.Shown += delegate (object e, EventArgs x)
                    {
                        try
                        {
                            lab.Refresh();
                            result = LicControl.ValidaLicenca();
                        }
                        catch (Exception)
                        {
                            // Any exception becomes a warning result, so the wait form always
                            // closes.
                            result = "ERRO_VALIDACAO_LICENCA";
                        }
                        finally
                        {
                            msg.Close();
                        }
                    };

                    // ShowDialog blocks until the handler closes the form, so result is set once
                    // it returns.
                    msg.ShowDialog();

                    // SEM_LICENCA and SEM_VALIDACAO_INTERNET end the application.
                    // ERRO_VALIDACAO_LICENCA and any other non-OK value only leave fechar false,
                    // so favorites still load.
                    if (result != "OK")
                    {
                        if (result == "SEM_LICENCA")
                        {
                            GUI.AlertMessage("Nenhum usuário disponível para esse módulo!");
                            fechar = true;
                            // Application.Exit does not return early from this method; fechar
                            // stops favorites from loading while the finally block finishes.
                            Application.Exit();
                        }
                        else if (result == "SEM_VALIDACAO_INTERNET")
                        {
                            GUI.AlertMessage("A aplicação ficou mais de 5 dias sem validar a licença via internet!" + Environment.NewLine + "Por favor, entre em contato com a Dalnovio para reativar a licença.");
                            fechar = true;
                            Application.Exit();
                        }
                        else if (result == "ERRO_VALIDACAO_LICENCA")
                        {
                            GUI.AlertMessage("Não foi possível validar a licença." + Environment.NewLine + "Caso o problema persista, entre em contato com a Dalnovio.");
                        }
                    }
                    else
                    {
                        DisableEnableControls();
                        DisableEnableControls2();

                        // Without a Locacoes module in the license the user limit is not checked;
                        // with one, the number of contracted users is checked.
                        if (LicControl.ModuloLocacoes != null && !CoreApplicationSessaoUsuarioController.ValidarLimiteUsuariosContratados(LicControl.ModuloLocacoes.usuarios))
                        {
                            fechar = true;
                            Application.Exit();
                        }
                        else
                        {
                            CoreApplicationSessaoUsuarioController.Iniciar(this.View);

                            ConfigLabelController ctrl = new ConfigLabelController();

                            // A non-empty configured label replaces the caption of the ribbon link
                            // at a fixed position (page 5, group 3, link 3), so it depends on the
                            // ribbon order built by ConfigurePage.
                            string retorno_encerramento = ctrl.RetornaValorLabel("retorno_encerramento");
                            if (retorno_encerramento != "")
                                this.View.Ribbon.Pages[5].Groups[3].ItemLinks[3].Caption = retorno_encerramento;

                            YodaRepository<PendenciaAditivoEntity> repo = new YodaRepository<PendenciaAditivoEntity>(false);
                            // Counts pending amendments with a positive sent quantity and a
                            // contract; a null result counts as zero.
                            var itens_em_aditivo = repo.RetriveAll(x => x.qtd_enviada > 0 && !String.IsNullOrEmpty(x.contrato));
                            int itens_em_aditivo_count = 0;

                            if (itens_em_aditivo != null)
                            {
                                itens_em_aditivo_count = itens_em_aditivo.Count;
                            }
                            if (itens_em_aditivo_count > 0)
                            {
                                MessageBox.Show("Existem contratos com pendência de aditivo.", "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                    }
                }

                if (!fechar)
                {
                    ConfigureRecentsFavorites();
                }

                // Runs on every login path, including failed ones, so the status bar reflects
                // whatever session now exists.
                RefreshStatusBar();
            }
        }

        //Métodos privados
        private void ConfigureRecentsFavorites()
        {
            // Handles pending window messages before and after the possibly slow favorites load,
            // so the window repaints.
            Application.DoEvents();

            SimpleSingleton<FavoriteRecentSingleton>.GetInstance().SetAsync(base.IsAsynchronous());
            SimpleSingleton<FavoriteRecentSingleton>.GetInstance().Clear();
            // The singleton is cleared and rebuilt from the full flattened route list each time.
            SimpleSingleton<FavoriteRecentSingleton>.GetInstance().Init(this.GetRoutes(), View);

            Application.DoEvents();
        }

        private List<ICoreApplicationRoute> GetRoutes()
        {
            // Flattens routes in page, group and route order, the same tree ConfigurePage uses for
            // the ribbon.
            List<ICoreApplicationRoute> routes = new List<ICoreApplicationRoute>();

            foreach (ICoreApplicationPage page in this.CoreApplication.GetPages())
            {
                foreach (ICoreApplicationPageGroup group in page.GetPageGroups())
                {
                    foreach (ICoreApplicationRoute route in group.GetRoutes())
                    {
                        routes.Add(route);
                    }
                }
            }

            return routes;
        }

        private void Logout()
        {
            // Session control ends and child forms close before the session is cleared, while they
            // can still see it.
            CoreApplicationSessaoUsuarioController.Encerrar();
            CloseChildForms();
            CoreApplicationAuthenticationController.ClearSession();
            SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().SetCurrent(null);
            SimpleSingleton<FavoriteRecentSingleton>.GetInstance().Clear();
            // With no session left, every route flagged to disable on logout becomes disabled.
            DisableEnableControls();
        }

        private void CloseChildForms()
        {
            foreach (Form form in View.MdiChildren)
            {
                // Closes every MDI child except the main window itself.
                if (form.GetType() == form.GetType() && (form != View))
                {
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Enables each route-tagged ribbon item by its flags: a user-flagged route needs a session
        /// user, an entity-flagged route needs a session business entity.
        /// </summary>
        private void DisableEnableControls()
        {
            foreach (RibbonPage page in View.Ribbon.Pages)
            {
                foreach (RibbonPageGroup group in page.Groups)
                {
                    foreach (BarItemLink link in group.ItemLinks)
                    {
                        if (link.Item.Tag is ICoreApplicationRoute)
                        {
                            if ((link.Item.Tag as ICoreApplicationRoute).DisableWhenLogoutUser)
                            {
                                link.Item.Enabled = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User != null;
                            }

                            // When both flags are set, this later check decides the final Enabled
                            // value.
                            if ((link.Item.Tag as ICoreApplicationRoute).DisableWhenLogoutEntidadeEmpresarial)
                            {
                                link.Item.Enabled = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().EntidadeEmpresarial != null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the logged-in profile's access rows; needs a session PerfilUsuario, which is
        /// read without a null check.
        /// </summary>
        private void DisableEnableControls2()
        {

            AcessoPerfilUsuarioController apucontrol = new AcessoPerfilUsuarioController();
            int Consultar = 0;
            int Sistema = 29;
            Guid Perfil = SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().PerfilUsuario.Id;
            // Loads the profile's rows matching the fixed access value 0 and system value 29.
            var apu = apucontrol.RetriveAll(x => x.acesso == Consultar && x.sistema == Sistema && x.perfilusuario == Perfil);
            foreach (AcessoPerfilUsuarioEntity item in apu)
            {
                // Ribbon page texts are matched with two leading spaces before the module's enum
                // description.
                var modulo = "  " + Enumerations.GetEnumDescription((ModuloAcessoPerfilUsuario)item.modulo);
                var ribbonPage = View.Ribbon.Pages.GetPageByText(modulo);
                if (ribbonPage != null)
                {
                    foreach (RibbonPageGroup group in ribbonPage.Groups)
                    {
                        foreach (BarItemLink link in group.ItemLinks)
                        {
                            if (link.Item.Tag is ICoreApplicationRoute)
                            {
                                if ((link.Item.Tag as ICoreApplicationRoute).DisableWhenLogoutUser)
                                {
                                    // Only routes that carry a disable flag take the row's ativado
                                    // value; other items keep their state.
                                    link.Item.Enabled = item.ativado;
                                }

                                if ((link.Item.Tag as ICoreApplicationRoute).DisableWhenLogoutEntidadeEmpresarial)
                                {
                                    link.Item.Enabled = item.ativado;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //procura nas sub-abas
                    foreach (RibbonPage RbMain in View.Ribbon.Pages)
                    {
                        // When no page matches, every page is searched for a group named by the
                        // trimmed description, so a module can map to groups on several pages.
                        var subgroup = RbMain.Groups.GetGroupByText(modulo.Trim());
                        if (subgroup != null)
                        {
                            foreach (BarItemLink link in subgroup.ItemLinks)
                            {
                                if (link.Item.Tag is ICoreApplicationRoute)
                                {
                                    if ((link.Item.Tag as ICoreApplicationRoute).DisableWhenLogoutUser)
                                    {
                                        link.Item.Enabled = item.ativado;
                                    }

                                    if ((link.Item.Tag as ICoreApplicationRoute).DisableWhenLogoutEntidadeEmpresarial)
                                    {
                                        link.Item.Enabled = item.ativado;
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        //Páginas
        private void ConfigurePage()
        {
            foreach (ICoreApplicationPage page in CoreApplication.GetPages())
            {
                // One ribbon page per ICoreApplicationPage, in the order GetPages returns them.
                var RibbonPage = View.Ribbon.NewPage(page);

                ConfigurePageGroup(RibbonPage, page);
            }
        }

        private void ConfigurePageGroup(RibbonPage a_ribbonPage, ICoreApplicationPage a_page)
        {
            foreach (ICoreApplicationPageGroup group in a_page.GetPageGroups())
            {
                var ribbonGroup = a_ribbonPage.NewGroup(group.GetCaption());

                foreach (ICoreApplicationRoute route in group.GetRoutes())
                {
                    // Login and Logout routes get their Execute replaced before their buttons are
                    // built, so those buttons call this instance's methods.
                    if (route.Id == Guid.Parse(CoreApplicationRouteSessionID.Login()))
                    {
                        route.Execute = new CoreApplicationRouteExecute((control) =>
                        {
                            Login();
                        });
                    }
                    else if (route.Id == Guid.Parse(CoreApplicationRouteSessionID.Logout()))
                    {
                        route.Execute = new CoreApplicationRouteExecute((control) =>
                        {
                            Logout();
                        });
                    }

                    // Only the three known route types get a ribbon item and a Routes entry; any
                    // other type is silently skipped.
                    switch (route.Type)
                    {
                        case RouteType.SmallButton:
                            Routes.Add(route.Id, ribbonGroup.NewSmallButton(route, View));
                            break;
                        case RouteType.LargeButton:
                            Routes.Add(route.Id, ribbonGroup.NewLargeButton(route, View));
                            break;
                        case RouteType.ComboBox:
                            // ComboBox routes must also implement ICoreApplicationRouteComboBox;
                            // otherwise the as cast passes null to NewComboBox.
                            Routes.Add(route.Id, ribbonGroup.NewComboBox(route as ICoreApplicationRouteComboBox, View));
                            break;
                    }
                }
            }
        }


        private void ConfigureCaption()
        {
            // The window title is the description of the application type enum value.
            this.View.Text = Enumerations.GetEnumDescription(this.CoreApplication.GetApplication());
            this.View.ShowIcon = true;
            this.View.ShowInTaskbar = true;
        }
    }
}
