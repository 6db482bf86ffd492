/*
 * Detail grid of compensations that edits through CompensacaoViewEdit, sends deletions to
 * IndenizacaoController.DeletCompensacao and hides the alter button.
 */
namespace Dalnovio.Feature.Contrato
{
    using System.Windows.Forms;

    using Dalnovio.Framework.Yoda;
    using Dalnovio.API;

    public class CompensacaoViewBowserEditDetail : YodaViewBrowserEditDetail<CompensacaoEntity>
    {
        public override string GetCaption()
        {
            return "Compensação";
        }
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new CompensacaoViewEdit();
        }
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            base.RegisterRequestEvent(new YodaViewAutoSaveAction((object a_sender) =>
            {
                IndenizacaoController Controller = new IndenizacaoController();

                APIResultSet Result = Controller.DeletCompensacao(a_sender as CompensacaoEntity);

                return Result;

            }), YodaViewAutoSaveRule.Delete);
        }

        public override void Prepare()
        {
            base.Prepare();

            // The button is hidden after base.Prepare has run, so nothing done in the base setup
            // can override the hidden state.
            LayoutView.sb_alter_record.Visible = false;
            

        }






    }
}
