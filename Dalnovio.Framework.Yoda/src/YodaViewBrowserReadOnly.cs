/*
 * Read-only browser: Prepare runs the base preparation and then hides the new, alter, remove and
 * export buttons, so only browsing remains; grid mode is unchanged from the base.
 */
namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBrowserReadOnly<Entity> : YodaViewBrowser<Entity>
        where Entity : YodaEntity, new()
    {
        public override void Prepare()
        {
            base.Prepare();
            LayoutView.sb_new_record.Visible = false;
            LayoutView.sb_alter_record.Visible = false;
            LayoutView.sb_remove_record.Visible = false;
            LayoutView.sb_export.Visible = false;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return base.GetViewGridMode();
        }
    }
}
