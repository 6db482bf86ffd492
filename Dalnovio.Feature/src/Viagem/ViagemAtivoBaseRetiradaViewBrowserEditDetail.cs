/*
 * Detail browser for the equipment a trip picks up. It mirrors the delivery browser, except that
 * its constraint fixes viagem_retirada to true; it also hides the new-record button.
 */
using DevExpress.XtraGrid.Views.Grid;


using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;


namespace Dalnovio.Feature.Viagem
{
    public class ViagemAtivoBaseRetiradaViewBrowserEditDetail : YodaViewBrowserEditDetail<ViagemAtivoBaseEntity>
    {
        public override string GetCaption()
        {
            return "Equipamentos a retirar";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ViagemAtivoBaseViewEdit();
        }

        public override void RegisterConstraints(ViagemAtivoBaseEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            // Pins viagem_retirada to true, which separates these rows from the delivery list.
            this.PushConstraint("viagem_retirada", delegate()
            {
                return true;
            }, true);

            this.LayoutView.sb_new_record.Visible = false;
        }
    }
}
