/*
 * Read-only browser over PaisEntity; the only thing it adds to the base browser is the caption
 * text.
 */
using System.Windows.Forms;
using System.Linq.Expressions;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;

namespace Dalnovio.Feature.TabelaPadrao
{
    public class PaisViewBrowser : YodaViewBrowserReadOnly<PaisEntity>
    {
        public override string GetCaption()
        {
            return "País";
        }

    }
}
