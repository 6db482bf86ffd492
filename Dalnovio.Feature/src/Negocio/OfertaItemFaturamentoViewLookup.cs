/*
 * Search lookup for OfertaItemFaturamentoEntity records. It passes the base three field names: two
 * dotted names under ItemFaturamento (servico and descricao) and quantidade, along with the
 * context, editor and text box it receives.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class OfertaItemFaturamentoViewLookup : YodaViewLookup<OfertaItemFaturamentoEntity>
    {
            public OfertaItemFaturamentoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "ItemFaturamento.servico", "ItemFaturamento.descricao", "quantidade" }, null)
        {

        }
    }
}
