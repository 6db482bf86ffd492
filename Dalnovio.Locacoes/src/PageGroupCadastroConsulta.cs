/*
 * Builds the "Consulta" menu group for the host framework. The constructor fills a route list with
 * four small buttons, and GetCaption and GetRoutes hand that caption and list to whatever reads
 * ICoreApplicationPageGroup. Each route pairs a GUID key and a caption with an action that
 * receives the parent control and opens one browser screen through
 * YodaLayoutViewDesigner.ShowBrowser. No route here sets an image. No screen is created when the
 * group is built; each one is created only when its button's action runs.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.ClassificacaoFinanceira;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalnovio.Locacoes
{
    /// <summary>
    /// Menu group titled "Consulta". Its routes are the small buttons built in the constructor, in
    /// the order they appear.
    /// </summary>
    public class PageGroupCadastroConsulta : ICoreApplicationPageGroup
    {

        

        /// <summary>
        /// The list is created once in the constructor and returned as-is by GetRoutes.
        /// </summary>
        private List<ICoreApplicationRoute> Routes { get; set; }

        /// <summary>
        /// Each Add call runs its builder chain at once, but the lambda given to SetAction is only
        /// stored, so the browser type it names is not touched until the button is used. The second
        /// argument to SetAction is null for every route in this group.
        /// </summary>
        public PageGroupCadastroConsulta()
        {

            //CRIAÇÃO DOS BOTÕES
            Routes = new List<ICoreApplicationRoute>();

            // Route keys must stay unique, and each screen opens in Web layout under a_parent.
            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{ac5f082e-da55-4e9e-8d24-7f951b495233}")
                                                                  .SetCaption("Atributo")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<AtributoViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                  .Build());

            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{c45ea6a1-9aaa-492c-bd95-b4e8b55401b4}")
                                                                  .SetCaption("Tipo de Serviço")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<TipoServicoViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                  .Build());

            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{3cae8add-b5cf-479b-9c73-3b17897ae890}")
                                                                  .SetCaption("Serviço Técnico")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<ServicoTecnicoViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                  .Build());

            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{468bb105-e711-45a0-929e-549256d74393}")
                                                                  .SetCaption("Classificação Financeira")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<ClassificacaoFinanceiraViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                  .Build());
        }

        #region ICoreApplicationPageGroup Members

        public string GetCaption()
        {
            return "Consulta";
        }

        /// <summary>
        /// Returns the same list object on every call, so a caller that adds or removes routes
        /// changes what later callers receive.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes()
        {
            return Routes;

        }

        #endregion
    }
}
