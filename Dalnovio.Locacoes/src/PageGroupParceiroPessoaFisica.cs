/*
 * Builds the "Pessoa Física" group in its constructor. A small button opens the individual-person
 * category browser, and a large client-image button opens the individual-person browser; both use
 * Web layout. GetCaption and GetRoutes return fixed data set up at construction.
 */
using System.Collections.Generic;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.PessoaFisica;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Locacoes
{
    public class PageGroupParceiroPessoaFisica : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupParceiroPessoaFisica()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{e7178962-dd04-4b65-ac24-e14979e01511}")
                    .SetCaption("Categoria de Pessoa Física")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<CategoriaPessoaFisicaViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            // Shares the Client image with the "Responsável Financeiro" button in
            // PageGroupParceiroParticipante, so the two buttons look alike in the ribbon.
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{eeac1729-b46c-499f-9766-941a2c69d6cb}")
                    .SetCaption("Pessoa Física")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Client())
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<PessoaFisicaViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
        }
        public string GetCaption() { return "Pessoa Física"; }
        /// <summary>
        /// Returns the constructor's list instance itself, so changes a caller makes to it persist
        /// for this group.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
