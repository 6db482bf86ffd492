
/*
 * A search lookup over EstabelecimentoLeanEntity that shows the codigo and nomefantasia columns.
 * After the base conditions it adds one more restriction on the estabelecimento field.
 */
using DevExpress.XtraEditors;

using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EstabelecimentoLeanViewLookup : YodaViewLookup<EstabelecimentoLeanEntity>
    {
        public EstabelecimentoLeanViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "nomefantasia" })
        {
            
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();
            // This condition comes from the authentication controller and is added on top of
            // whatever the base registered.
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<EstabelecimentoEntity>("estabelecimento"));
        }
    }
}
