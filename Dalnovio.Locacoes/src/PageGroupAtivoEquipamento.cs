/*
 * Builds the ribbon group captioned "Equipamentos" once, in the constructor, with two routes. A
 * small button opens the equipment-category browser and a large toolbox-image button opens the
 * equipment browser, both in Web layout. GetRoutes hands out that same list.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Locacoes
{
    public class PageGroupAtivoEquipamento : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupAtivoEquipamento()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{a41223a0-1de6-474b-83d3-20bfe5bc8bc2}")
                    .SetCaption("Categoria de Equipamento")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<CategoriaAtivoEquipamentoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            // This route's identifier string is the same as the one on the "Equipamento" small
            // button in PageGroupProdutoProduto, and both open BaseAtivoViewBrowser.
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{32eb1794-3e0b-4093-a866-4f93d092690d}")
                    .SetCaption("Equipamento")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().ToolBox())
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<BaseAtivoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());

        }
        public string GetCaption() { return "Equipamentos"; }
        /// <summary>
        /// Returns the stored list itself, not a copy, so anything a caller adds or removes changes
        /// this group's routes for every later caller.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
