/*
 * Lists orders in a browser captioned "Ordem de Expedição", limited to the user's establishment,
 * with creation from the list turned off; opening a record goes through OrdemExpedicaoViewEdit.
 */
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemExpedicaoViewBrowser : YodaViewBrowserEdit<OrdemExpedicaoEntity>
    {
        public override string GetCaption()
        {
            return "Ordem de Expedição";
        }
        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // A fresh edit view is returned for any entity passed in.
            return new OrdemExpedicaoViewEdit();
        }

        public override void RegisterConditions(OrdemExpedicaoEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            // Adds a condition on the estabelecimento column built by the authentication
            // controller, on top of the base conditions.
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<OrdemExpedicaoEntity>("estabelecimento"));
        }

        public override void Prepare()
        {
            base.Prepare();
            // Runs after base.Prepare so the new-record button stays hidden.
            LayoutView.sb_new_record.Visible = false;
        }

    }
}
