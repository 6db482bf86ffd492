/*
 * Browser whose Prepare leaves only the new-record button visible among new, alter, remove and
 * export, and whose NeedViewEdit reports that an edit view is needed. The grid-mode override and
 * the constructor add nothing to the base.
 */
namespace Dalnovio.Framework.Yoda
{
    public class YodaViewBrowserEdit<Entity> : YodaViewBrowser<Entity>
        where Entity : YodaEntity, new()
    {
        public override void Prepare()
        {
            base.Prepare();
            LayoutView.sb_new_record.Visible = true;
            LayoutView.sb_alter_record.Visible = false;
            LayoutView.sb_remove_record.Visible = false;
            LayoutView.sb_export.Visible = false;
        }

        public override bool NeedViewEdit()
        {
            return true;
        }

        public override YodaViewGridMode GetViewGridMode()
        {
            return base.GetViewGridMode();
        }

        public YodaViewBrowserEdit() : base()
        {

        }
    }
}
