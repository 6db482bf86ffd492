/*
 * Internal search lookup for PedidoItemMontagemEquipamentoEntity records. It passes the single
 * field name numero_serie, together with the context, editor and text box it receives, to the
 * YodaViewLookup base.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    internal class PedidoItemMontagemEquipamentoViewLookup : YodaViewLookup<PedidoItemMontagemEquipamentoEntity>
    {
            public PedidoItemMontagemEquipamentoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "numero_serie" }, null)
        {

        }
    }
}
