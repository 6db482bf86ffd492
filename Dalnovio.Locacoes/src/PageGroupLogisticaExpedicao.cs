/*
 * Builds the "Expedição" group with two large buttons. One opens the shipping-order browser in Web
 * layout. The other creates a shipping panel and shows it only when that panel reports it has an
 * establishment. Routes are created once here and returned as the same list on every GetRoutes
 * call.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.OrdemExpedicao;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Locacoes
{
    public class PageGroupLogisticaExpedicao : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupLogisticaExpedicao()
        {
            this.Routes = new List<ICoreApplicationRoute>();

            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{eebba9b3-88e5-4aa2-b69a-9811ad980b0f}")
                    .SetCaption("Ordem de Expedição")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Shipping())
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<OrdemExpedicaoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{f72bf8da-b053-4fb5-b382-55beae3f86b1}")
                    .SetCaption("Painel de Expedição")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel())
                    .SetAction(
                        new CoreApplicationRouteExecute(
                            (System.Windows.Forms.Control a_parent) =>
                            {
                                // A new panel is created on every click. Its comEstabelecimento
                                // flag decides whether CallForm runs at all, so when the flag is
                                // false the click ends silently. The a_parent control is not used
                                // by this action.
                                PainelExpedicao yoda = new PainelExpedicao();
                                if (yoda.comEstabelecimento)
                                    yoda.CallForm(false, true, false);
                            }
                        )
                    )
                    .Build());
        }
        public string GetCaption() { return "Expedição"; }
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
