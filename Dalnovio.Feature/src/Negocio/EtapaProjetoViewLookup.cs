/*
 * Search lookup for EtapaProjetoEntity records. It passes the field names titulo and valor,
 * together with the context, editor and text box it receives, to the YodaViewLookup base.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    public class EtapaProjetoViewLookup : YodaViewLookup<EtapaProjetoEntity>
    {
            public EtapaProjetoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "titulo", "valor" }, null)
        {

        }
    }
}
