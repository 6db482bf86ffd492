/*
 * Cached browser that prepares like the base browser but hides the new-record button and the
 * search editor's second button; grid mode is unchanged.
 */
namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBrowserCache<Entity> : YodaViewBrowser<Entity>
        where Entity : YodaEntity, new()
    {
        public override void Prepare()
        {
            base.Prepare();
            LayoutView.sb_new_record.Visible = false;
            LayoutView.be_search.Properties.Buttons[1].Visible = false;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return base.GetViewGridMode();
        }
    }
}
