/*
 * Extension methods that prepare any IItemContratoBrowserDetail from a contract entity. The
 * contract is reduced to a GenericContrato, its contract id, order id and partial-delivery flag
 * are copied onto the detail, and the extra button is shown. The overload taking VisaoLogistica
 * sets that flag first and then follows the same path.
 */
namespace Dalnovio.Feature.Contrato
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    using Dalnovio.Framework.Yoda;

    public static class ItemContratoBrowserDetailExtension
    {
        private static void ConfigureDetail(IItemContratoBrowserDetail BrowserDetail, IContratoEntity Contrato)
        {
            if (Contrato != null)
            {
                BrowserDetail.entrega_parcial = Contrato.usa_entrega_parcial;
                BrowserDetail.contrato = Contrato.contrato;
                BrowserDetail.pedido = Contrato.pedido_id;
            }

            (((IYodaView)BrowserDetail).GetLayoutView() as YodaLayoutViewBaseBrowser).sb_extra.Visible = true;
        }

        private static IContratoEntity CreateGenericContrato(YodaEntity Contrato)
        {
            // Any other entity type, or null, yields null. That leaves the detail's fields as they
            // were, but the extra button is still shown.
            if (!(Contrato is ContratoEntity) && !(Contrato is ContratoEntregaParcialEntity))
                return null;

            // Copies the three properties by name, so both entity types must expose contrato,
            // pedido_id and usa_entrega_parcial under exactly these names.
            return new string[] { "contrato", "pedido_id", "usa_entrega_parcial" }
                .Aggregate(new GenericContrato(), (GenContrato, attr) => {
                    GenContrato.SetPropertyValue(attr, Contrato.GetPropertyValue(attr));
                    return GenContrato;
                });
        }

        public static void Configure(this IItemContratoBrowserDetail BrowserDetail, YodaEntity Contrato)
        {
            ConfigureDetail(BrowserDetail, CreateGenericContrato(Contrato));
        }

        public static void Configure(this IItemContratoBrowserDetail BrowserDetail, YodaEntity Contrato, bool VisaoLogistica)
        {
            BrowserDetail.visao_logistica = VisaoLogistica;
            Configure(BrowserDetail, Contrato);
        }
    }

    internal class GenericContrato : YodaEntity, IContratoEntity
    {
        public Guid contrato { get; set; }

        public Guid pedido_id { get; set; }

        public bool usa_entrega_parcial { get; set; }
    }
}
