/*
 * Defines the "Triagem" page group with four large buttons: one opens OrdemTriagemViewBrowser in
 * Web layout, and three open PainelRecepcao, PainelTriagem and PainelManutencao. Each panel action
 * constructs its form with a null argument, reads the comEstabelecimento flag right after
 * construction, and shows that same instance only when the flag is true. The routes are built
 * once, and GetRoutes returns the same list.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Common.Resource;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalnovio.Feature.OrdemExpedicao;

namespace Dalnovio.Locacoes
{
    public class PageGroupLogisticaTriagem : ICoreApplicationPageGroup
    {

        /// <summary>
        /// Built in the constructor and returned as it is by GetRoutes.
        /// </summary>
        private List<ICoreApplicationRoute> Routes { get; set; }

        public PageGroupLogisticaTriagem()
        {

            //CRIAÇÃO DOS BOTÕES
            Routes = new List<ICoreApplicationRoute>();

            // Uses the large button builder, unlike the small buttons in the Cadastro and Etiqueta
            // groups. The Shipping image sets this button apart from the three Panel-image buttons
            // below.
            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("{70a6309b-234c-44d6-9083-38feba6d49ad}")
                                                                  .SetCaption("Ordem de Triagem")
                                                                  .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Shipping())

                                                                  .SetAction((Control a_parent) =>
                                                                  {

                                                                      // a_parent is forwarded to ShowBrowser here, whereas
                                                                      // the three panel actions below ignore it.
                                                                      Dalnovio.Framework.Yoda.YodaLayoutViewDesigner.ShowBrowser<Dalnovio.Feature.OrdemExpedicao.OrdemTriagemViewBrowser>(a_parent, YodaViewLayoutMode.Web);

                                                                  }, null)

                                                                  .Build());

            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("{a86111f2-7e6f-4b90-bbb4-6658ab429d9e}")
                                                                  .SetCaption("Painel de Recepção")
                                                                  .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel())

                                                                  .SetAction((Control a_parent) =>
                                                                  {

                                                                      // The form has to exist before the check because the
                                                                      // flag is read from the instance. The null
                                                                      // constructor argument is the same for all three
                                                                      // panels.
                                                                      PainelRecepcao Painel = new PainelRecepcao(null);

                                                                      // When the flag is false nothing is shown and the
                                                                      // action simply ends. When it is true, the instance
                                                                      // that was already built is passed to CallForm, not
                                                                      // just the type as in the Etiqueta group.
                                                                      if (Painel.comEstabelecimento == true)
                                                                      {
                                                                          // The same three boolean arguments are used for all
                                                                          // three panels.
                                                                          MiscelaniaExtensionForm.CallForm<PainelRecepcao>(Painel, false, true, false);
                                                                      }

                                                                      

                                                                  }, null)

                                                                  .Build());

            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("{a21d8cb0-c015-4384-a4a0-f4647b171d89}")
                                                                  .SetCaption("Painel de Triagem")
                                                                  .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel())

                                                                  .SetAction((Control a_parent) =>
                                                                  {

                                                                      // Same construct-then-check sequence as the
                                                                      // reception panel, here with PainelTriagem.
                                                                      PainelTriagem Painel = new PainelTriagem(null);

                                                                      if (Painel.comEstabelecimento == true)
                                                                      {
                                                                          MiscelaniaExtensionForm.CallForm<PainelTriagem>(Painel, false, true, false);
                                                                      }



                                                                  }, null)

                                                                  .Build());

            Routes.Add(new CoreApplicationRouteLargeButtonBuilder("{225e9f80-1977-46ec-a362-35b58d16a57f}")
                                                                  .SetCaption("Painel de Manutenção")
                                                                  .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel())

                                                                  .SetAction((Control a_parent) =>
                                                                  {

                                                                      // Same sequence again for PainelManutencao, the last
                                                                      // route in the list.
                                                                      PainelManutencao Painel = new PainelManutencao(null);

                                                                      if (Painel.comEstabelecimento == true)
                                                                      {
                                                                          MiscelaniaExtensionForm.CallForm<PainelManutencao>(Painel, false, true, false);
                                                                      }



                                                                  }, null)

                                                                  .Build());




        }

        #region ICoreApplicationPageGroup Members

        public string GetCaption()
        {
            return "Triagem";
        }

        /// <summary>
        /// Callers get the constructor's list itself, in the order the four buttons were added.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes()
        {
            return Routes;

        }

        #endregion
    }
}
