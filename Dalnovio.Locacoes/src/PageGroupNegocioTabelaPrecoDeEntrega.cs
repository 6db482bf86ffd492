/*
 * Defines the "Tabelas Preço de Entrega" page group with a single large button, using the Price
 * image, that opens TabelaPrecoDeEntregaViewBrowser in Web layout with the parent control the
 * framework passes in. The route list is built once in the constructor and returned unchanged by
 * GetRoutes.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Framework.CoreApplication;
using System.Collections.Generic;

using System.Windows.Forms;

namespace Dalnovio.Locacoes
{
    public class PageGroupNegocioTabelaPrecoDeEntrega : ICoreApplicationPageGroup
    {
       
        /// <summary>
        /// Holds one route after construction; GetRoutes returns this instance, not a copy.
        /// </summary>
        private List<ICoreApplicationRoute> Routes { get; set; }

        public PageGroupNegocioTabelaPrecoDeEntrega()
        {

            //CRIAÇÃO DOS BOTÕES
            Routes = new List<ICoreApplicationRoute>();

            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("{e6009a7e-c1d1-4986-8dfc-4ff99c825583}")
                                                                   .SetCaption("Tabela Preço de Entrega ")
                                                                     .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Price())
                                                                   .SetAction((Control a_parent) =>
                                                                   {

                                                                       // The names are fully qualified here because this
                                                                       // file does not import Dalnovio.Framework.Yoda.
                                                                       Dalnovio.Framework.Yoda.YodaLayoutViewDesigner.ShowBrowser<TabelaPrecoDeEntregaViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);

                                                                   }, null)
                                                                   .Build());



        }

        #region ICoreApplicationPageGroup Members

        public string GetCaption()
        {
            return "Tabelas Preço de Entrega";
        }

        /// <summary>
        /// Returns the same list on each call, so the single route is shared with every caller.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes()
        {
            return Routes;

        }

        #endregion
    }
}
