/*
 * Builds the security toolbar group: login, logout, users and user profiles. The login and logout
 * routes take their identifiers from CoreApplicationRouteSessionID and set no action here. The two
 * user routes use literal GUID strings and open Yoda browsers in Web layout. The routes differ in
 * which logout conditions disable them, as set per route below.
 */
using System.Collections.Generic;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Locacoes
{
    public class PageGroupSistemaSeguranca : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes {
            get;
            set;
        }
        
        public PageGroupSistemaSeguranca() {
            Routes = new List<ICoreApplicationRoute>();

            // Login is the only route that also passes false to SetDisableWhenLogoutUser, so it is
            // not disabled before a user logs in.
            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder(CoreApplicationRouteSessionID.Login())
                    .SetCaption("Login")
                    .SetDisableWhenLogoutUser(false)
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Login())
                    .Build()
            );
            
            // Logout opts out of only the business-entity check and leaves
            // SetDisableWhenLogoutUser unset.
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder(CoreApplicationRouteSessionID.Logout())
                    .SetCaption("Logout")
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .Build()
            );
            
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{c895769b-03fa-4d5c-9a00-ddb6d69668f9}")
                    .SetCaption("Usuários")
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        YodaLayoutViewDesigner.ShowBrowser<UsuarioViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .Build()
            );

            // Perfil de Usuário sets neither disable flag, leaving both at the builder's defaults,
            // unlike Usuários above.
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{ffcd5c26-c6a8-4320-aee8-65c0a359b2f7}")
                    .SetCaption("Perfil de Usuário")
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        YodaLayoutViewDesigner.ShowBrowser<PerfilUsuarioViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
        }

        public string GetCaption() {
            return "Segurança";
        }

        public List<ICoreApplicationRoute> GetRoutes() {
            return Routes;
        }
    }
}
