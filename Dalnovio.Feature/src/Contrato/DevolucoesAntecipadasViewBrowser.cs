/*
 * Desktop-layout grid of early returns that opens rows in DevolucaoAntecipadaViewEdit. The new
 * button is hidden each time constraints are registered, and the alter button is shown after base
 * preparation.
 */
using DevExpress.XtraBars;
using Dalnovio.API;
using Dalnovio.Common.Resource;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace Dalnovio.Feature.Contrato
{
    public class DevolucoesAntecipadasViewBrowser : YodaViewBrowserEdit<DevolucoesAntecipadasEntity>
    {


        public override string GetCaption()
        {
            return "Devoluções Antecipadas";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new DevolucaoAntecipadaViewEdit();
        }

        public override void RegisterConstraints(DevolucoesAntecipadasEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            LayoutView.sb_new_record.Visible = false;

        }

        public override bool NeedViewEdit()
        {
            return false;
        }

        public override void Prepare()
        {
            // The layout mode is set before base.Prepare, so the base setup already runs with the
            // desktop mode.
            base.SetLayoutMode(YodaViewLayoutMode.Desktop);

            base.Prepare();

            LayoutView.sb_alter_record.Visible = true;


        }


    }
}
