/*
 * Builds the order toolbar group, which PageNegocio places between its price-table groups and its
 * report group. The constructor creates eight routes: small buttons for business-type categories,
 * business types and payment modality, and large buttons for orders, closing, contracts, new
 * deliveries and a batch invoice form. All but the last open a Yoda browser in Web layout under
 * the framework-supplied parent. GetRoutes returns the stored list.
 */
using System.Collections.Generic;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Feature.AreaNegocio;
using Dalnovio.Feature.Contrato;
using Dalnovio.Feature.Negocio;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Locacoes {
    /// <summary>
    /// Declared without an access modifier, so it is internal and usable only within this assembly,
    /// unlike the other page groups here, which are public.
    /// </summary>
    class PageGroupNegocioNegocio : ICoreApplicationPageGroup
    {
        private List<ICoreApplicationRoute> Routes {
            get;
            set;
        }
        
        public PageGroupNegocioNegocio() {
            Routes = new List<ICoreApplicationRoute>();
            
            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{a2ab4fea-31de-423e-b4d6-f880e0bb8bc5}")
                .SetCaption("Categoria - Tipo de Negócio")
                .SetAction(new CoreApplicationRouteExecute(a_parent => {
                    YodaLayoutViewDesigner.ShowBrowser<CategoriaAreaNegocioViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                }))
                .Build()
            );

            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{0e08f488-fb9a-4aef-af9d-bb00d822e695}")
                    .SetCaption("Tipo de Negócio")
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        Dalnovio.Framework.Yoda.YodaLayoutViewDesigner.ShowBrowser<Dalnovio.Feature.AreaNegocio.AreaNegocioViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
                );
            
            // The four order-related large buttons all use the Negocio image from the
            // ResourceImage singleton.
            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{2fb39e10-8ec1-4072-91cb-09a206007f28}")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Negocio())
                    .SetCaption("Pedido")
                    .SetAction(new CoreApplicationRouteExecute(a_parent => {
                        YodaLayoutViewDesigner.ShowBrowser<NegocioViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
            
            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{544c212a-a8b1-4de5-ab33-9bf961ba96f8}")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Negocio())
                    .SetCaption("Encerramento")
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        YodaLayoutViewDesigner.ShowBrowser<EncerramentoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );

            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{272115ec-731e-400c-8e73-02905f898a21}")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Negocio())
                    .SetCaption("Contrato")
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        YodaLayoutViewDesigner.ShowBrowser<ContratoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );

            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{00c9968d-b5b1-4f00-b1c6-268817bb2177}")
                    .SetImage(SimpleSingleton<ResourceImage>.GetInstance().Feature().Negocio())
                    .SetCaption("Nova Entrega (Aditivo)")
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        YodaLayoutViewDesigner.ShowBrowser<NegocioNovaEntregaViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );

            Routes.Add(
                new CoreApplicationRouteSmallButtonBuilder("{249f8d40-0ac2-4455-84cb-bdb9f6f0e75c}")
                    .SetCaption("Modalidade de Pagamento")
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        // ModalidadeDePagamento has no using directive in this file, so the
                        // browser type is written with its full namespace.
                        YodaLayoutViewDesigner.ShowBrowser<Dalnovio.Feature.ModalidadeDePagamento.ModalidadeDePagamentoViewBrowser>(a_parent, Dalnovio.Framework.Yoda.YodaViewLayoutMode.Web);
                    }))
                    .Build()
            );
            
            // This is the only large button in this group without an image, and the only route
            // here that does not go through YodaLayoutViewDesigner.
            Routes.Add(
                new CoreApplicationRouteLargeButtonBuilder("{c18406fd-0dd5-4be3-b34c-e4c176d183f8}")
                    .SetCaption("Emissão de Fatura Locação Manual em Lote")
                    .SetAction(new CoreApplicationRouteExecute((a_parent) => {
                        // A new EmitirFaturasLocacaoManualLote is created on every click, and
                        // CallForm receives allowMoreInstances: true, asking it to permit more
                        // than one instance.
                        MiscelaniaExtensionForm.CallForm<EmitirFaturasLocacaoManualLote>(new EmitirFaturasLocacaoManualLote(), false, allowMoreInstances: true);
                    }))
                    .Build()
            );
        }

        /// <summary>
        /// This group shares the caption Pedido with its containing page, PageNegocio.
        /// </summary>
        public string GetCaption() {
            return "Pedido";
        }

        /// <summary>
        /// Returns the same list object each time, so callers that alter it alter the group.
        /// </summary>
        public List<ICoreApplicationRoute> GetRoutes() {
            return Routes;
        }
    }
}
