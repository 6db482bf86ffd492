/*
 * Defines the trip toolbar group with four routes: browsers for trips and vehicles, a route panel,
 * and a CTe Web entry that launches an external browser instead of a Yoda view. The constructor
 * builds all the routes once, and their actions run later, when the framework invokes them with a
 * parent. AbrirCTeWeb reads the API tenant and the current business group id at click time, so the
 * address reflects the session as it is at that moment.
 */
using System;
using System.Collections.Generic;
using Dalnovio.Common.Resource;
using Dalnovio.Feature.OrdemServico;
using Dalnovio.Feature.Veiculo;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.WebApi;
using System.Diagnostics;
using Dalnovio.Feature.Viagem;
using Dalnovio.Feature.source.WebApi.exceptions;

namespace Dalnovio.Locacoes
{
    public class PageGroupLogisticaViagem : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes {
            get;
            set;
        }
        
        public PageGroupLogisticaViagem() {
            Routes = new List<ICoreApplicationRoute>();
            
            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{d1ed0287-034c-496d-8fca-5016d2806106}")
                    .SetCaption("Viagem")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Transport())
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        YodaLayoutViewDesigner.ShowBrowser<ViagemViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );

            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{72699990-da38-4b80-bbcf-7e3dea58743f}")
                    .SetCaption("Veículo")
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        YodaLayoutViewDesigner.ShowBrowser<VeiculoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );

            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{efa5c9bf-93d9-4c21-865b-9509696405dd}")
                    .SetCaption("Painel de Rota")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Panel())
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        // Unlike the other routes, this one ignores a_parent and passes null, and
                        // it opens in Desktop layout mode rather than Web.
                        YodaLayoutViewDesigner.ShowBrowser<PainelRotaViewBrowserEditDetail>(null, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Desktop);
                    }))
                    .Build()
            );
            
            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{8498ff13-9f7b-42e1-bff0-9589ae20af14}")
                    .SetCaption("CTe Web")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Transport())
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        AbrirCTeWeb();
                    }))
                    .Build()
            );
        }

        /// <summary>
        /// On platforms other than Windows NT this does nothing: no address is opened and no
        /// message is shown.
        /// </summary>
        private static void AbrirCTeWeb()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                try
                {
                    var baseAddress = @"https://portal.example/cte";
                    // Failures from this call or from the session lookup below are handled by the
                    // catches: a WebApiException gives an alert, and anything else gives an error
                    // message.
                    int tenant = new ConfiguracaoAcessoApiService().GetTenantAcessoApi();
                    var grupoEmpresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent().id.ToString();
                    // For example, tenant 7 and business group id 42 give the query
                    // ?tenant=7&grupoempresarial=42 appended to the base address. UseShellExecute
                    // = true lets the operating system open the address with its default handler;
                    // without it, starting a URL as a process fails on .NET Core and later.
                    Process.Start(new ProcessStartInfo($"{baseAddress}?tenant={tenant}&grupoempresarial={grupoEmpresarial}") { UseShellExecute = true });
                }
                catch (WebApiException ex)
                {
                    // The ?? guard shows an empty alert rather than passing a null message. This
                    // catch must stay ahead of the general Exception catch, as C# requires for the
                    // more specific type.
                    GUI.AlertMessage(ex.Message ?? "");
                }
                catch (Exception ex)
                {
                    GUI.ErrorMessage("Erro desconchecido: " + ex.Message);
                }
            }
        }

        public string GetCaption() {
            return "Viagem";
        }

        public List<ICoreApplicationRoute> GetRoutes() {
            return Routes;
        }
    }
}
