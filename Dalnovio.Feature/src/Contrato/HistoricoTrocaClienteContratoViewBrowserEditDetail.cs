/*
 * Read-only browser of customer-change history for contracts; it only supplies its caption.
 */
namespace Dalnovio.Feature.Contrato
{
    using System.Windows.Forms;
    using DevExpress.XtraLayout;
    using Dalnovio.Framework.Yoda;

    public class HistoricoTrocaClienteContratoViewBrowserEditDetail : YodaViewBrowserReadOnly<HistoricoTrocaClienteContratoEntity>
    {
        public override string GetCaption()
        {
            return "Histórico de Troca de Cliente";
        }
    }
}
