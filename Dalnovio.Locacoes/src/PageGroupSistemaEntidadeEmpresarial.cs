/*
 * Builds the business-entity toolbar group with three routes, one large and two small, that open
 * the company, business group and establishment browsers in Web layout. Every route here passes
 * false to SetDisableWhenLogoutEntidadeEmpresarial, so, going by that setter, these routes are not
 * disabled when no business entity is logged in.
 */
using System.Collections.Generic;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.EntidadeEmpresarial;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Locacoes
{
    public class PageGroupSistemaEntidadeEmpresarial : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes {
            get;
            set;
        }
        
        public PageGroupSistemaEntidadeEmpresarial() {
            Routes = new List<ICoreApplicationRoute>();

            // The large Empresa button comes first and is the only one with an image; the small
            // buttons follow it in list order.
            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{38c0d836-a595-4ac1-8fad-0a84854697b3}")
                    .SetCaption("Empresa")
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Company())
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        // a_parent comes from the framework when the route is executed and is
                        // forwarded to the browser.
                        YodaLayoutViewDesigner.ShowBrowser<EmpresaViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
            
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{c23b65c4-e55a-4e1e-88ae-77c694a85da5}")
                    .SetCaption("Grupo Empresarial")
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        YodaLayoutViewDesigner.ShowBrowser<GrupoEmpresarialViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
            
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{be3684eb-6b3b-40a8-8039-da5e2a4358e9}")
                    .SetCaption("Estabelecimento")
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        YodaLayoutViewDesigner.ShowBrowser<EstabelecimentoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
        }

        public string GetCaption() {
            return "Entidades Empresariais";
        }

        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() {
            return Routes;
        }
    }
}
