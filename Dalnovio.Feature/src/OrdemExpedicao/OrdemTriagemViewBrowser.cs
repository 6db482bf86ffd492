/*
 * Lists the same OrdemExpedicaoEntity records as OrdemExpedicaoViewBrowser under the caption
 * "Ordem de Triagem", filtered to the user's establishment and further constrained on sinal.
 * Records open in OrdemTriagemViewEdit, and the new-record button is hidden while constraints are
 * registered.
 */
using Dalnovio.Feature.Produto;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.OrdemExpedicao
{
    public class OrdemTriagemViewBrowser : YodaViewBrowserEdit<OrdemExpedicaoEntity>
    {
        public override string GetCaption()
        {
            return "Ordem de Triagem";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new OrdemTriagemViewEdit();  
        }

        public override void RegisterConditions(OrdemExpedicaoEntity a_entity)
        {
            base.RegisterConditions(a_entity);
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<OrdemExpedicaoEntity>("estabelecimento"));
        }

        public override void RegisterConstraints(OrdemExpedicaoEntity a_entity)
        {
            base.RegisterConstraints(a_entity);
            LayoutView.sb_new_record.Visible = false;
            // Constrains the sinal column to the value 1 returned by the lambda; the expedition
            // browser has no such constraint.
            this.PushConstraint("sinal", () => 1, true);
        }

    }
}
