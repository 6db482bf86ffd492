/*
 * Builds a "Consulta" menu group with two small buttons. Listagem de Ativos opens the
 * RelatorioOperacionalAtivos form through MiscelaniaExtensionForm.CallForm, and Custo Operacional
 * opens CustoOperacionalViewBrowser through YodaLayoutViewDesigner.ShowBrowser. The constructor
 * fills the route list once, and GetRoutes hands back that same list. The caption is the same text
 * PageGroupCadastroConsulta returns, so the caption alone does not tell the two groups apart.
 */
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Common.Utils;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalnovio.Locacoes
{
    /// <summary>
    /// Menu group for product lookups. Its two routes use different ways of opening a screen.
    /// </summary>
    public class PageGroupProdutoConsulta : ICoreApplicationPageGroup
    {
        

        private List<ICoreApplicationRoute> Routes { get; set; }

        public PageGroupProdutoConsulta()
        {

            //CRIAÇÃO DOS BOTÕES
            Routes = new List<ICoreApplicationRoute>();

            // This caption also ends with a trailing space.
            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{85a8371b-834c-44a4-90d4-66dd6d2ce8d7}")
                                                                  .SetCaption("Listagem de Ativos ")
                                                                   .SetAction((Control a_parent) => 
                                                                   {
                                                                       // CallForm gets true here, while the other groups
                                                                       // pass false. a_parent is not used.
                                                                       MiscelaniaExtensionForm.CallForm<RelatorioOperacionalAtivos>(true);                                                                      
                                                                   }, null)
                                                                  .Build());

            // This route uses Desktop layout, while every ShowBrowser call in the other page
            // groups here passes Web. The Yoda types carry their full namespace because this file
            // has no using for Dalnovio.Framework.Yoda.
            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{a1973583-a05c-46b6-9e3c-7c7463b3c3ff}")
                                                                   .SetCaption("Custo Operacional ")
                                                                   .SetAction((Control a_parent) => { Dalnovio.Framework.Yoda.YodaLayoutViewDesigner.ShowBrowser<CustoOperacionalViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Desktop); }, null)
                                                                   .Build());
        }

        #region ICoreApplicationPageGroup Members

        public string GetCaption()
        {
            return "Consulta";
        }

        /// <summary>
        /// Returns the constructor's list itself, so changes a caller makes to it persist for later
        /// callers.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes()
        {
            return Routes;

        }

        #endregion
    }
}
