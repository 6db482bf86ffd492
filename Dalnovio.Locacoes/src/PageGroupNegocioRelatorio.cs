/*
 * Builds the menu group captioned "Relatórios". The constructor fills a list with five large
 * buttons, and GetRoutes returns that list. Four of the routes open a browser screen in Web layout
 * through YodaLayoutViewDesigner.ShowBrowser, under the parent control passed to the action. The
 * Relatórios de Faturamento route goes through MiscelaniaExtensionForm.CallForm instead, and only
 * when a newly built report reports success. Each action runs only when its button is used, not
 * when the group is constructed.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.GestaoAvaria;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalnovio.Locacoes
{
    /// <summary>
    /// This group is internal, unlike the other page groups here, which are public.
    /// </summary>
    class PageGroupNegocioRelatorio : ICoreApplicationPageGroup
    {
        

        /// <summary>
        /// Filled once by the constructor. GetRoutes returns this same list, so the button order
        /// below is the order callers receive.
        /// </summary>
        private List<ICoreApplicationRoute> Routes { get; set; }

        /// <summary>
        /// Every route here uses CoreApplicationRouteLargeButtonBuilder, where the other page
        /// groups use the small-button builder.
        /// </summary>
        public PageGroupNegocioRelatorio()
        {

            //CRIAÇÃO DOS BOTÕES
            Routes = new List<ICoreApplicationRoute>();

            // This is the only route in this group that sets an image.
            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("{24b32e61-5c56-4132-bd13-d440275de400}")
                                                                  .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE())
                                                                  .SetCaption("Montagem")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<PedidoItemMontagemViewBrowser>(a_parent, YodaViewLayoutMode.Web); },null)
                                                                  .Build());

            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("{f1050e4d-6600-45b4-b1bc-6832f30e1dab}")
                                                                  .SetCaption("Relatórios de Faturamento")
                                                                  .SetAction((Control a_parent) =>
                                                                  {

                                                                      // A report instance is built only to check
                                                                      // GeradoComSucesso. CallForm is then given the type
                                                                      // alone, so the form it shows is a separate instance
                                                                      // from this one.
                                                                      Report_Faturamento report = new Report_Faturamento();
                                                                      // When GeradoComSucesso is not true, the action ends
                                                                      // without opening anything, and this code shows no
                                                                      // message of its own.
                                                                      if (report.GeradoComSucesso==true)
                                                                      {
                                                                          // a_parent is not passed on, so where the form
                                                                          // appears depends on CallForm and not on the parent
                                                                          // the menu gives the action. The false argument
                                                                          // differs from the true passed by the Listagem de
                                                                          // Ativos route in PageGroupProdutoConsulta.
                                                                          MiscelaniaExtensionForm.CallForm<Report_Faturamento>(false);
                                                                      }

                                                                  }, null)
                                                                  .Build());

            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("{63d15642-0f00-4687-b139-f609be404be6}")
                                                                  .SetCaption("Listagem de Suspensões")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<OcorrenciaViewBrowserEditDetail>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                  .Build());


            // These two keys have no braces, unlike the other route keys, which are wrapped in {}.
            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("b0af5db3-5f84-4d18-ba2c-11fe50563f7b")
                                                                 .SetCaption("Devoluções Antecipadas")
                                                                 .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<DevolucoesAntecipadasViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                 .Build());

            // This is the last button added, so it comes at the end of the list GetRoutes returns.
            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("71552a82-7a5c-425a-b825-95f939513744")
                                                                 .SetCaption("Gestão de Avaria")
                                                                 .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<GestaoAvariaViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                 .Build());
            


        }

        #region ICoreApplicationPageGroup Members

        public string GetCaption()
        {
            return "Relatórios";
        }

        

        /// <summary>
        /// Returns the list built in the constructor, not a copy, so changes made by one caller are
        /// seen by later callers.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes()
        {
            return Routes;

        }

        #endregion
    }
}
