/*
 * Lookup over TabelaPrecoDeEntregaEntity, searched by codigo and descricao. An id_grupoempresarial
 * condition from CoreApplicationAuthenticationController is pushed only when the session singleton
 * returns a current business-group entity.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Dalnovio.Feature.TabelaDePreco
{
    public class TabelaPrecoDeEntregaViewLookup : YodaViewLookup<TabelaPrecoDeEntregaEntity>
    {
        public TabelaPrecoDeEntregaViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "descricao" })
        {
        }

        public override void RegisterConditions()
        {
            base.RegisterConditions();
            var SessionGrupoEmpresarial = SimpleSingleton<SessionEntidadeEmpresarialSingleton>.GetInstance().GetCurrent();
            // Without a current session entity the lookup runs with just the base conditions.
            if (SessionGrupoEmpresarial == null)
                return;
            this.PushCondition(CoreApplicationAuthenticationController.ExpressionForGrupoEmpresarial<TabelaPrecoDeEntregaEntity>("id_grupoempresarial"));

        }
    }
}
