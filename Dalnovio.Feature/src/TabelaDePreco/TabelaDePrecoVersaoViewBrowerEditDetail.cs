/*
 * Detail grid of a price table's versions, captioned for readjustments. It reuses an existing
 * ViewEdit, sends deletes to a new TabelaDePrecoVersaoController, and hides the sb_alter_record
 * button. With no access modifier, the class is internal to its assembly.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.TabelaDePreco
{
    class TabelaDePrecoVersaoViewBrowerEditDetail : YodaViewBrowserEditDetail<TabelaDePrecoVersaoEntity>
    {
        public override string GetCaption()
        {
            return "Reajustes";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            if (this.ViewEdit == null)
                return new TabelaDePrecoVersaoViewEdit();
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            base.RegisterRequestEvent(new YodaViewAutoSaveAction(a_sender => new TabelaDePrecoVersaoController().Delete((a_sender as TabelaDePrecoVersaoEntity)))
                                  , YodaViewAutoSaveRule.Delete);
        }

        public override void RegisterConstraints(TabelaDePrecoVersaoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            // Runs after base.RegisterConstraints and hides the sb_alter_record button of this
            // grid's layout view.
            this.LayoutView.sb_alter_record.Visible = false;
        }
    }
}
