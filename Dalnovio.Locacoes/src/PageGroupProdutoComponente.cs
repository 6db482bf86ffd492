/*
 * Builds the "Componente" group with two routes. A small button opens the component-group browser,
 * and a large toolbox-image button opens the component browser, both in Web layout. The routes
 * exist from construction onward and GetRoutes returns that same list.
 */
using System.Collections.Generic;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Locacoes
{
    public class PageGroupProdutoComponente : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupProdutoComponente()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            // The identifiers in this file are written in upper case, unlike most groups. They are
            // passed as plain strings, so the case stays exactly as written.
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{7D78A798-71EE-4137-81C9-513E1BAAEBE6}")
                    .SetCaption("Grupo de Componente")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) =>
                    {
                        YodaLayoutViewDesigner.ShowBrowser<GrupoComponenteViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build());
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{A21B2A31-701C-43FE-BDA6-12D1BD73435B}")
                    .SetCaption("Componente")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().ToolBox())
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) =>
                    {
                        YodaLayoutViewDesigner.ShowBrowser<ComponenteViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build());
        }
        public string GetCaption() { return "Componente"; }
        /// <summary>
        /// Returns the stored list, not a copy; adding to it from outside adds buttons to this
        /// group.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
