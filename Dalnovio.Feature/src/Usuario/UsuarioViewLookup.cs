/*
 * Search lookup for users, passing the login and nome column names to the base lookup with the
 * editors it drives.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.Usuario
{
    public class UsuarioViewLookup : YodaViewLookup<UsuarioEntity>
    {

        public UsuarioViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "login","nome" })
        {

        }
    }
}
