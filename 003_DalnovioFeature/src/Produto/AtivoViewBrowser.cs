using Dalnovio.Common.Utils;
using Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.CoreApplication.Data.Providers;
using Dalnovio.Framework.CoreApplication.Data.Providers.SQLServer;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.Yoda.Core;
using System.Windows.Forms;
using Dalnovio.Framework.CoreApplication.Data.Providers.PostgreSQL;
using Dalnovio.Common.Database;
using System.ComponentModel.DataAnnotations;
using Dalnovio.Framework.CoreApplication.Utils;
using DevExpress.XtraEditors;
using System.Data.Common;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraGrid.Views.Layout.Drawing;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Tile;
using DevExpress.XtraGrid.Views.Tile.Drawing;
using DevExpress.XtraGrid.Views.Tile.ViewInfo;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.WindowsUI;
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
            return new AtivoViewEdit();
        }
    }
}
