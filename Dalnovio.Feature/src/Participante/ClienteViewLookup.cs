/*
 * Binds ClienteEntity to a YodaViewLookup; the base receives the context, lookup and text edit,
 * the names "pessoa" and "nome", and a null final argument.
 */
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Participante
{
    public class ClienteViewLookup : YodaViewLookup<ClienteEntity>
    {
        public ClienteViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "pessoa", "nome" }, null)
        {

        }
    }
}
