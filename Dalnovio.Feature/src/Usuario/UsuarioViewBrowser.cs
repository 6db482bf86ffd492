/*
 * Read-only browser over UsuarioEntity; the only thing it adds to the base browser is the caption
 * text.
 */
using System.Windows.Forms;
using System.Linq.Expressions;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.Usuario
{
    public class UsuarioViewBrowser : YodaViewBrowserReadOnly<UsuarioEntity>
    {
        public override string GetCaption()
        {
            return "Usuários";
        }

    }
}
