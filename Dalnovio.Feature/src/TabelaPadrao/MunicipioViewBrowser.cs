/*
 * Read-only browser over MunicipioEntity; beyond the base browser it supplies only the caption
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
    public class MunicipioViewBrowser : YodaViewBrowserReadOnly<MunicipioEntity>
    {
        public override string GetCaption()
        {
            return "Município";
        }

    }
}
