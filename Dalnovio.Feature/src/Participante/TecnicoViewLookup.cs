/*
 * Binds TecnicoEntity to a YodaViewLookup, passing the context, lookup and text edit through with
 * the names "pessoa" and "nome" and a null last argument.
 */
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using Dalnovio.Framework.Yoda;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Participante
{
    public class TecnicoViewLookup : YodaViewLookup<TecnicoEntity>
    {
        public TecnicoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "pessoa", "nome" }, null)
        {

        }
    }
}
