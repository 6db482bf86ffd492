/*
 * Builds the "Cadastro" page group: three small buttons, each opening a browser view in Web layout
 * through YodaLayoutViewDesigner. The routes are created once in the constructor, and GetRoutes
 * hands out that same list, so callers receive them in the order of the Add calls.
 */
using System.Collections.Generic;

using Dalnovio.Framework.CoreApplication;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Negocio;
using Dalnovio.Feature.ImpressaoCodigoBarra;
using Dalnovio.Feature.OrdemExpedicao;
using Dalnovio.Feature.Relatorios;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.TabelaDePreco;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using Dalnovio.Feature.GestaoAvaria;
using Dalnovio.Feature.ClassificacaoFinanceira;
using Dalnovio.Feature.Projeto;
using Dalnovio.Feature.source.Negocio.mvc.view.browser.Proposta;
namespace Dalnovio.Locacoes
{
    public class PageGroupCadastro : ICoreApplicationPageGroup
    {

        /// <summary>
        /// Filled only by the constructor; GetRoutes exposes this same instance, so any change a
        /// caller makes to the list affects the group.
        /// </summary>
        private List<ICoreApplicationRoute> Routes { get; set; }

        public PageGroupCadastro()
        {

            //CRIAÇÃO DOS BOTÕES
            Routes = new List<ICoreApplicationRoute>();

            // This first button sets no image, unlike the other two; its GUID string differs from
            // theirs only in the bb00 group (bb21 and bb02 below).
            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{0e08f455-fb9a-4aef-af9d-bb00d822e695}")
                                                                  .SetCaption("Projeto")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<ProjetoViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                  .Build());

            // Shares the Negocio image with the following button.
            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{0e08f455-fb9a-4aef-af9d-bb21d822e695}")
                                                                  .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Negocio())
                                                                  .SetCaption("Motivo Cancelamento")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<MotivoCancelamentoViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                  .Build());

            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{0e08f455-fb9a-4aef-af9d-bb02d822e695}")
                                                                  .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Negocio())
                                                                  .SetCaption("Tipo anexo contrato")
                                                                  .SetAction((Control a_parent) => { YodaLayoutViewDesigner.ShowBrowser<TipoAnexoContratoViewBrowser>(a_parent, YodaViewLayoutMode.Web); }, null)
                                                                  .Build());
        }

        #region ICoreApplicationPageGroup Members

        /// <summary>
        /// Title for the group as a whole, separate from each button's SetCaption.
        /// </summary>
        public string GetCaption()
        {
            return "Cadastro";
        }

        /// <summary>
        /// Returns the list built in the constructor, not a copy.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes()
        {
            return Routes;

        }

        #endregion

    }
}
