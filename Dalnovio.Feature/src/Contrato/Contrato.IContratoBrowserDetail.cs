/*
 * Extends IYodaViewBrowser with the Guid properties contrato and pedido, the bool flags
 * entrega_parcial and visao_logistica, a get-only nao_recorrente, and PopupMenuExtra, which
 * returns a DevExpress PopupMenu.
 */
using System;

using Dalnovio.Framework.Yoda;
using DevExpress.XtraBars;

namespace Dalnovio.Feature.Contrato
{
    public interface IItemContratoBrowserDetail : IYodaViewBrowser
    {
        bool entrega_parcial { get; set; }
        System.Guid contrato { get; set; }
        System.Guid pedido { get; set; }
        bool visao_logistica { get; set; }
        bool nao_recorrente { get; }

        DevExpress.XtraBars.PopupMenu PopupMenuExtra();

    }
}
