/*
 * Defines the service-order toolbar group. The constructor builds four routes with the framework's
 * button builders, each bound to a GUID string and a caption. Each route's action opens a Yoda
 * browser view in Web layout under the parent passed in when the route runs. The large button
 * comes first and the three small ones follow, in list order, and GetRoutes returns that list
 * unchanged.
 */
using System.Collections.Generic;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Locacoes
{
    public class PageGroupLogisticaOrdemServico : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes {
            get;
            set;
        }
        
        public PageGroupLogisticaOrdemServico() {
            Routes = new List<ICoreApplicationRoute>();
            
            // Each builder chain ends in Build(), which yields the route object stored here. Only
            // this first route and the Serviço Técnico route set an image; the other two small
            // buttons carry only a caption and an action.
            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{af2c0111-1342-4430-82d0-6b85d0310e35}")
                    .SetCaption("Ordem de Serviço")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().ToolBox())
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        // a_parent is the parent the framework supplies when the button is
                        // activated, and it is forwarded so the browser opens under it.
                        YodaLayoutViewDesigner.ShowBrowser<OrdemServicoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
            
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{b2e77244-19b5-42b1-b947-c3452cf37eb7}")
                    .SetCaption("Contratos para entregas parciais")
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        YodaLayoutViewDesigner.ShowBrowser<ContratoEntregaParcialViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
            
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{88b50b57-df62-44ec-95d4-412cf61025dc}")
                    .SetCaption("Operação")
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        // The fully qualified, global::-rooted type name resolves the browser
                        // without a using directive for its namespace.
                        YodaLayoutViewDesigner.ShowBrowser<global::Dalnovio.Feature.OperacaoOrdemServico.OperacaoOrdemServicoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
            
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{184de537-3499-4055-a5b3-bfa3f3ff74c1}")
                    .SetCaption("Serviço Técnico")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Operation())
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        YodaLayoutViewDesigner.ShowBrowser<ServicoTecnicoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
        }

        public string GetCaption() {
            return "Ordem de Serviço";
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() {
            return Routes;
        }
    }
}
