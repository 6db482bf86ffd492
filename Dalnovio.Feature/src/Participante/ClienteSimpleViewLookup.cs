/*
 * Binds ClienteSimpleEntity to a YodaViewLookup over the given search lookup and text edit,
 * passing the names "pessoa" and "nome" and null as the last argument.
 */
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Participante
{
    public class ClienteSimpleViewLookup : YodaViewLookup<ClienteSimpleEntity>
    {
        public ClienteSimpleViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "pessoa", "nome" }, null)
        {

        }
    }
}
