/*
 * Builds the "Tabelas Padrões" group with three large image buttons, one each for street types,
 * municipalities and CNAE codes. Each opens its browser in Web layout. This is the only button
 * group in these files that calls SetDisableWhenLogoutEntidadeEmpresarial(false) on every route.
 * The list is built once in the constructor and returned by GetRoutes.
 */
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.TabelaDePreco;
using Dalnovio.Feature.TabelaPadrao;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;

namespace Dalnovio.Locacoes
{
    public class PageGroupTabelaPadraoGeral : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupTabelaPadraoGeral()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            // SetDisableWhenLogoutEntidadeEmpresarial(false) is set here and on the next two
            // routes. The other button groups here never call it, so they keep whatever the
            // builder uses when it is not set.
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{F1DDAB31-3D55-4AA9-9779-0AB00A515F9D}")
                    .SetCaption("Tipo de Logradouro")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().TypeOfStreet())
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<TipoLogradouroViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{9F9F7CBF-162E-4A0E-9832-52F07B188140}")
                    .SetCaption("Município")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().County())
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<MunicipioViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            // Each route pairs its own Feature image with its browser; TypeOfStreet, County and
            // CNAE are separate images.
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{EC8661AA-BA1D-4EE0-8A93-3270DC2994B9}")
                    .SetCaption("CNAE")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().CNAE())
                    .SetDisableWhenLogoutEntidadeEmpresarial(false)
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<CNAEViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
        }
        public string GetCaption() { return "Tabelas Padrões"; }
        /// <summary>
        /// Returns the constructor's list instance unchanged, so any edits a caller makes to it
        /// stay in this group.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
