/*
 * Search lookup for OfertaEntity records. It passes the field names codigo and descricao, together
 * with the context, editor and text box it receives, to the YodaViewLookup base.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class OfertaViewLookup : YodaViewLookup<OfertaEntity>
    {
            public OfertaViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" }, null)
        {

        }
    }
}
