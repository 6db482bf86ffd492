/*
 * Builds the "Tabelas de Preço" group with two large buttons that use the same price image. One
 * opens the per-product price table browser and the other opens the per-category browser, both in
 * Web layout. The list is built in the constructor and returned as-is by GetRoutes.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Locacoes
{
    public class PageGroupNegocioTabelaDePreco : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupNegocioTabelaDePreco()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{fac6c6bf-76d1-452d-bbe4-6cbf202fa3cc}")
                    .SetCaption("Por Produto")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Price())
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<TabelaDePrecoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            // This identifier differs from the previous route's only in its last few characters,
            // so check both strings when editing either one.
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{fac6c6bf-76d1-452d-bbe4-6cbf202faabc}")
                    .SetCaption("Por Categoria")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Price())
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<TabelaDePrecoCategoriaViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
        }
        public string GetCaption() { return "Tabelas de Preço"; }
        /// <summary>
        /// Hands back the constructor's list instance, so callers share and can modify it.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
