/*
 * Search lookup for vehicles showing codigo and placa, which also narrows its rows with the same
 * empresa-column expression that the vehicle browser pushes.
 */
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;
using System.Linq.Expressions;

namespace Dalnovio.Feature.Veiculo
{
    public class VeiculoViewLookup : YodaViewLookup<VeiculoEntity>
    {

        public VeiculoViewLookup(IYodaViewEdit a_context, DevExpress.XtraEditors.SearchLookUpEdit a_lookup, DevExpress.XtraEditors.TextEdit a_textEdit)
            : base(a_context, a_lookup, a_textEdit, new string[] { "codigo", "placa" })
        {

        }


        public override void RegisterConditions()
        {
            base.RegisterConditions();
            // Pushed after the base conditions are registered, so it adds to them.
            base.PushCondition(CoreApplicationAuthenticationController.ExpressionForEmpresa<VeiculoEntity>("empresa"));

        }
    }
}
