/*
 * Sets up the top-level equipment browser through two overrides of the generic edit browser, one
 * giving its fixed caption and one building the edit view for a selected row.
 */
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using System.ComponentModel.DataAnnotations;
using DevExpress.XtraEditors;
using System.Data.Common;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraTreeList;
using Dalnovio.Common.Resource;

namespace Dalnovio.Feature.Produto
{
    /// <summary>
    /// Main equipment browser; every row opens in AtivoViewEdit, whatever the entity passed in.
    /// </summary>
    public class AtivoViewBrowser : YodaViewBrowserEdit<AtivoEntity>
    {
        public override string GetCaption()
        {
            return "Equipamento";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // A new, parameterless edit view each time; unlike the offer component detail, no
            // product id is handed over.
            return new AtivoViewEdit();
        }
    }
}
