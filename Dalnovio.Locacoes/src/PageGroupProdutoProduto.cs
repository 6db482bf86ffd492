/*
 * Builds the "Produto" group, the largest here, with eleven routes added in the order they should
 * appear. Most routes open a browser in Web layout. "Saldo Disponível" calls a form through
 * MiscelaniaExtensionForm. The three stock-balance routes instead build their browser by hand,
 * push the current business entity's id as PARAM1, and show it in Desktop layout. Only "Produto"
 * is a large button with an image.
 */
using System.Collections.Generic;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.Yoda;
using Dalnovio.Common.Database;

namespace Dalnovio.Locacoes
{
    public class PageGroupProdutoProduto : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes { get; set; }
        public PageGroupProdutoProduto()
        {
            this.Routes = new List<ICoreApplicationRoute>();
            // Insertion order here sets the order of the list that GetRoutes returns, so moving an
            // Add call moves the button.
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{c941a14c-7ac2-497f-816f-489814990ad2}")
                    .SetCaption("Local de Estoque")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<LocalDeEstoqueViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{1fa9ac2f-31e2-4502-a66b-6641a725a965}")
                    .SetCaption("Categoria")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<CategoriaProdutoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());

            // Same identifier string and same BaseAtivoViewBrowser as the large "Equipamento"
            // button in PageGroupAtivoEquipamento. Here it is a small button without an image.
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{32eb1794-3e0b-4093-a866-4f93d092690d}")
                    .SetCaption("Equipamento")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<BaseAtivoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{4a65f310-9744-4c9e-b62c-eba86f033055}")
                    .SetCaption("Lançamento Múltiplo Equipamento")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<BaseAtivoMultiploViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());

            // The only large button in this group, and the only route here given an image.
            this.Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{2a7ae6e7-68a2-492f-9a24-28f67c4f80d1}")
                    .SetCaption("Produto")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().ToolBox())
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<ProdutoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());

            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{e54b9685-5d8c-4f64-8721-5367675f25f5}")
                    .SetCaption("Movimento")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<MovimentoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{88c53e21-b1d1-4ffe-a115-7e8600511194}")
                    .SetCaption("Grupo de Estoque")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<GrupoDeEstoqueViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{2e28afcc-6e8e-4f94-9035-192f3aefd65f}")
                    .SetCaption("Grupo de Ativos por Estabelecimento")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<GrupoAtivoEstabelecimentoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web); }))
                    .Build());

            // Unlike the browser routes, this one ignores a_parent and opens SaldoSimplificado
            // through MiscelaniaExtensionForm.CallForm with a true argument.
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{b97e8523-1862-4561-96e0-7ee056e6113a}")
                    .SetCaption("Saldo Disponível")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) => { MiscelaniaExtensionForm.CallForm<SaldoSimplificado>(true); }))
                    .Build());

            // This route and the two after it follow the same three steps: create the browser, set
            // PARAM1, then show it in Desktop layout instead of Web.
            this.Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{37b5c08f-3c78-49f7-83d4-f9f1f7aacd19}")
                    .SetCaption("Saldo de ativos")
                    .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) =>
                    {
                        SaldoAtivoViewBrowser yoda = new SaldoAtivoViewBrowser();
                        // The current entity is looked up when the button is clicked, not when the
                        // group is built. Switching the business entity in the session therefore
                        // changes the id passed on the next click. ToQuotedStr wraps the id before
                        // it is sent as PARAM1.
                        yoda.PushParameter("PARAM1", MiscelaniaExtensionString.ToQuotedStr(SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id));
                        // Uses the ShowBrowser overload that takes an existing instance, because
                        // the parameter must be pushed before the browser is shown.
                        YodaLayoutViewDesigner.ShowBrowser(a_parent, yoda, YodaViewLayoutMode.Desktop);
                    }))
                    .Build());
            this.Routes.Add(
                    new CoreApplicationRouteSmallButtonBuilder("{cc5eb43d-a235-4777-85b8-84cf9bb7db0f}")
                        .SetCaption("Saldo de ativos - Local de Estoque")
                        .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) =>
                        {
                            SaldoAtivoLocalEstoqueViewBrowser yoda = new SaldoAtivoLocalEstoqueViewBrowser();
                            // Same PARAM1 set-up as "Saldo de ativos", read from the session at
                            // click time.
                            yoda.PushParameter("PARAM1", MiscelaniaExtensionString.ToQuotedStr(SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id));
                            YodaLayoutViewDesigner.ShowBrowser(a_parent, yoda, YodaViewLayoutMode.Desktop);
                        }))
            .Build());
            this.Routes.Add(
                    new CoreApplicationRouteSmallButtonBuilder("{b159f12e-a891-48e2-8ac3-4c20b0ec245e}")
                        .SetCaption("Saldo de ativos - Grupos de Estoques")
                        .SetAction(new CoreApplicationRouteExecute((System.Windows.Forms.Control a_parent) =>
                        {
                            SaldoAtivoGrupoEstoqueViewBrowser yoda = new SaldoAtivoGrupoEstoqueViewBrowser();
                            // Same click-time PARAM1 lookup as the other two balance routes. Only
                            // the browser type differs.
                            yoda.PushParameter("PARAM1", MiscelaniaExtensionString.ToQuotedStr(SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id));
                            YodaLayoutViewDesigner.ShowBrowser(a_parent, yoda, YodaViewLayoutMode.Desktop);
                        }))
            .Build());

        }
        public string GetCaption() { return "Produto"; }
        /// <summary>
        /// Returns the same list instance built in the constructor, so caller changes are shared.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() { return this.Routes; }
    }
}
