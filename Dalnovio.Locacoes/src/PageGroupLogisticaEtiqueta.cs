/*
 * Defines the "Etiquetas e Códigos de Barra" page group with two small buttons without images,
 * which open the ConfiguracoesEtiqueta and ImpressaoCodigoBarras forms through
 * MiscelaniaExtensionForm.CallForm. The routes are built once in the constructor, and GetRoutes
 * returns that same list.
 */
using Dalnovio.Feature.Relatorios;
using Dalnovio.Framework.CoreApplication;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalnovio.Feature.ImpressaoCodigoBarra;
using Dalnovio.Common.Utils;

namespace Dalnovio.Locacoes
{
    public class PageGroupLogisticaEtiqueta : ICoreApplicationPageGroup
    {

        private List<ICoreApplicationRoute> Routes { get; set; }

        public PageGroupLogisticaEtiqueta()
        {

            //CRIAÇÃO DOS BOTÕES
            Routes = new List<ICoreApplicationRoute>();

            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{f26a8bca-cc17-473f-ae26-238c7cc72c1b}")
                                                                      .SetCaption("Configurações")
                                                                      .SetAction((Control a_parent) =>
                                                                                        MiscelaniaExtensionForm.CallForm<ConfiguracoesEtiqueta>(false), null)
                                                                      .Build());

            // Same pattern as the configuration button; the order of the Add calls puts
            // configuration first.
            Routes.Add(new CoreApplicationRouteSmallButtonBuilder("{6b37a951-a8d9-4078-9bb8-5c16c10e0b3a}")
                                                                  .SetCaption("Impressão de Códigos de Barra")
                                                                  .SetAction((Control a_parent) =>
                                                                                    MiscelaniaExtensionForm.CallForm<ImpressaoCodigoBarras>(false), null)
                                                                  .Build());


        }



        #region ICoreApplicationPageGroup Members

        public string GetCaption()
        {
            return "Etiquetas e Códigos de Barra";
        }

        /// <summary>
        /// Hands out the constructor's list itself, so callers share it with this instance.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes()
        {
            return Routes;

        }

        #endregion
    }
}
