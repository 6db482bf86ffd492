/*
 * A search lookup over EstabelecimentoSimpleEntity showing codigo and nomefantasia. It restricts
 * results by establishment only when a current session entity exists.
 */
using Dalnovio.Framework.Yoda;

using DevExpress.XtraEditors;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;

namespace Dalnovio.Feature.EntidadeEmpresarial
{
    public class EstabelecimentoSimpleViewLookup : YodaViewLookup<EstabelecimentoSimpleEntity>
    {
        public EstabelecimentoSimpleViewLookup(IYodaViewEdit a_context, SearchLookUpEdit a_lookup, TextEdit a_textEdit) : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "nomefantasia" })
        {
            
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();
            // Without a current session entity, no establishment condition is pushed and only the
            // base conditions apply.
            if (SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent() == null) return;
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForEstabelecimento<EstabelecimentoSimpleEntity>("estabelecimento"));
        }
    }
}
