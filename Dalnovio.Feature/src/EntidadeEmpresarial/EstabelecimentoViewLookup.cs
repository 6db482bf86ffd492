/*
 * Search lookup over branches that shows codigo and nomefantasia and narrows its query with the
 * authentication controller's expression on the estabelecimento field.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;

using DevExpress.XtraEditors;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    /// <summary>
    /// Branch lookup restricted to the branches allowed by the authentication controller.
    /// </summary>
    public class EstabelecimentoViewLookup : YodaViewLookup<EstabelecimentoEntity>
    {
        public EstabelecimentoViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "nomefantasia" })
        {
            
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();
            // Runs after the base registration, so this branch filter is pushed on top of whatever
            // conditions the base class registers.
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<EstabelecimentoEntity>("estabelecimento"));
        }
    }
}
