/*
 * Browser that sets the Desktop layout mode when constructed and reports through NeedViewEdit that
 * it needs an edit view; grid mode is inherited unchanged.
 */
namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBrowserEditDetail<Entity> : YodaViewBrowser<Entity>
        where Entity : YodaEntity, new()
    {
        public YodaViewBrowserEditDetail()
        {
            SetLayoutMode(YodaViewLayoutMode.Desktop);
        }

        public override bool NeedViewEdit()
        {
            return true;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return base.GetViewGridMode();
        }
    }
}
