// Test double of the application the shell (Dalnovio.Framework.CoreApplication) runs; the program's own (Locacoes, in Dalnovio.Locacoes)
// builds its menu the same way: pages of groups of routes made with the route builders.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;

namespace CoreApplicationStart
{
    /// <summary>
    /// One object is the application, its only page and that page's only group. GetPages and
    /// GetPageGroups each return a list holding just this instance, so every route lands in one
    /// ribbon group.
    /// </summary>
    public class TestApplication : ICoreApplication, ICoreApplicationPage, ICoreApplicationPageGroup
    {
        public static readonly string RouteClientes = "{0c6f7f3e-2a1b-4c55-9a4e-6d2f1b0e7a10}";
        /// <summary>
        /// Captions of the routes whose action ran, in order. The Clientes action appends here, so
        /// a test can see that the route fired without any screen opening.
        /// </summary>
        public List<string> Opened { get; } = new List<string>();
        private readonly List<ICoreApplicationRoute> routes;

        public TestApplication()
        {
            // Built once, so GetRoutes hands back the same list and route objects on every call.
            // The Login route stays enabled while no user or business entity is logged in.
            routes = new List<ICoreApplicationRoute>
            {
                new CoreApplicationRouteLargeButtonBuilder(CoreApplicationRouteSessionID.Login()).SetCaption("Login")
                    .SetDisableWhenLogoutUser(false).SetDisableWhenLogoutEntidadeEmpresarial(false).Build(),
                new CoreApplicationRouteLargeButtonBuilder(CoreApplicationRouteSessionID.Logout()).SetCaption("Logout").Build(),
                new CoreApplicationRouteComboBoxBuilder<object>("{5e0b8f0a-7a40-4f2e-8a51-3c9b1d2e4f60}").SetIsSession(true).Build(),
                new CoreApplicationRouteLargeButtonBuilder(RouteClientes).SetCaption("Clientes")
                    .SetAction(parent => Opened.Add("Clientes")).Build(),
            };
        }

        public ApplicationType GetApplication() => ApplicationType.Locacoes;
        public List<ICoreApplicationPage> GetPages() => new List<ICoreApplicationPage> { this };
        public string GetCaption() => "Sistema";
        public Image GetImage() => null;
        public List<ICoreApplicationPageGroup> GetPageGroups() => new List<ICoreApplicationPageGroup> { this };
        public List<ICoreApplicationRoute> GetRoutes() => routes;
    }
}
