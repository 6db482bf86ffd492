// The program (Dalnovio.Locacoes): the window Init.Start builds for Locacoes holds its menu, and behind the
// licence (login through CoreApplicationAuthenticationController) a route opens its screen in it.
using System.Linq;
using Dalnovio.Feature.Usuario;
using Dalnovio.Framework.CoreApplication;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using TestSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovio.Locacoes.Tests
{
    public class LocacoesTests
    {
        [Fact]
        public void WindowHoldsEveryPageGroupAndRouteOfTheMenuInOrder()
        {
            var ribbon = ProgramWindow.Window().Ribbon;
            var pages = new ICoreApplicationPage[] { new PageSistema(), new PageTabelaPadrao(), new PageCadastro(), new PageParceiro(), new PageProduto(), new PageNegocio(), new PageLogistica() };

            Assert.Equal(pages.Select(p => "  " + p.GetCaption() + ": " + string.Join("; ", p.GetPageGroups().Select(g => g.GetCaption() + " [" + string.Join(", ", g.GetRoutes().Select(r => r.Caption)) + "]"))),
                ribbon.Pages.Cast<RibbonPage>().Select(p => p.Text + ": " + string.Join("; ", p.Groups.Cast<RibbonPageGroup>().Select(g => g.Text + " [" + string.Join(", ", g.ItemLinks.Cast<BarItemLink>().Select(l => l.Caption ?? "")) + "]"))));
            // The shell renames this button after the licence from ns.configuracoeslabel.
            Assert.Equal("Encerramento", ribbon.Pages[5].Groups[3].ItemLinks[3].Caption);
        }

        [Fact]
        public void RouteOpensItsScreenInTheWindowAfterTheLogin()
        {
            var screen = ProgramWindow.Open("Sistema", "Segurança", "Usuários");

            Assert.Same(ProgramWindow.Window(), screen.MdiParent);
            Assert.Equal(new UsuarioViewBrowser().GetCaption(), screen.Text);
        }
    }
}
