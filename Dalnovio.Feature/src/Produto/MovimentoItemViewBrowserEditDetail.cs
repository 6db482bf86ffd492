/*
 * Gives a movement's item grid the caption "Itens", opens each item in a MovimentoItemViewEdit,
 * and sends item deletions through MovimentoItemController.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Feature.Produto;
    using Dalnovio.Framework.Yoda;


    public class MovimentoItemViewBrowserEditDetail : YodaViewBrowserEditDetail<MovimentoItemEntity>
    {
        public override string GetCaption() => "Itens";

        /// <summary>
        /// The entity argument is ignored and each call builds a new edit view, so every item opens
        /// in the same kind of form.
        /// </summary>
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity) => new MovimentoItemViewEdit();


        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Deletion runs through the controller and, per AfterQuestion, only after the user
            // confirms.
            this.RegisterRequestEvent(sender => new MovimentoItemController().Delete(sender as MovimentoItemEntity), YodaViewAutoSaveRule.Delete);
        }


        public delegate void Evento();
    }
}
