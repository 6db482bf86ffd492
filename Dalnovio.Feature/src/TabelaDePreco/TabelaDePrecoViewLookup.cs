/*
 * Lookup over TabelaDePrecoEntity searched by codigo and descricao. When the session singleton has
 * a current business-group entity, the results are limited by a condition on id_grupoempresarial
 * built by CoreApplicationAuthenticationController.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaDePrecoViewLookup : YodaViewLookup<TabelaDePrecoEntity>
    {
        public TabelaDePrecoViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" })
        {
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();
            var SessionGrupoEmpresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();
            // With no current session entity no condition is pushed, so results are not limited by
            // group.
            if (SessionGrupoEmpresarial == null)
                return;
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<TabelaDePrecoEntity>("id_grupoempresarial"));

        }
    }
}
