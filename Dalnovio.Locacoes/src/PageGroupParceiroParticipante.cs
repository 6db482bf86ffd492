/*
 * Builds the "Participante" group with one large client-image button captioned "Responsável
 * Financeiro". The button opens ClienteViewBrowser in Web layout, so the caption and the browser
 * type name different things for the same screen.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Participante;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Locacoes
{
    public class PageGroupParceiroParticipante : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupParceiroParticipante()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{0ea07007-c508-41e2-b490-d96939bff9dd}")
                    .SetCaption("Responsável Financeiro")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Client())
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<ClienteViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
        }
        public string GetCaption() { return "Participante"; }
        /// <summary>
        /// Returns the single-route list created in the constructor; the same instance comes back
        /// on every call.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
