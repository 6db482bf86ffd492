/*
 * Detail browser for the equipment a trip delivers. It registers a constraint that fixes
 * viagem_retirada to false, uses ViagemAtivoBaseViewEdit as its editor and hides the new-record
 * button.
 */
using DevExpress.XtraGrid.Views.Grid;


using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;


namespace Dalnovio.Feature.Viagem
{
    public class ViagemAtivoBaseEntregaViewBrowserEditDetail : YodaViewBrowserEditDetail<ViagemAtivoBaseEntity>
    {
        public override string GetCaption()
        {
            return "Equipamentos a entregar";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ViagemAtivoBaseViewEdit();
        }

        public override void RegisterConstraints(ViagemAtivoBaseEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            // Pins viagem_retirada to false; the pickup browser pins the same field to true.
            this.PushConstraint("viagem_retirada", delegate ()
            {
                return false;
            }, true);

            this.LayoutView.sb_new_record.Visible = false;
        }
    }
}
