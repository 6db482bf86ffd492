/*
 * Detail browser for RastreabilidadeEntity records under "Rastreabilidade". Creating and altering
 * records are disabled, but removing records is left as the base class sets it.
 */
namespace Dalnovio.Feature.Produto
{
    using Dalnovio.Framework.Yoda;
    public class RastreabilidadeViewBrowserEditDetail : YodaViewBrowserEditDetail<RastreabilidadeEntity>
    {
        public override string GetCaption() => "Rastreabilidade";
        public override void RegisterConstraints(RastreabilidadeEntity a_entity)
        {
            base.RegisterConstraints(a_entity);

            // Re-applied each time constraints are registered, after the base registration has
            // run.
            this.LayoutView.sb_new_record.Enabled = false;
            this.LayoutView.sb_alter_record.Enabled = false;
        }
    }
}
