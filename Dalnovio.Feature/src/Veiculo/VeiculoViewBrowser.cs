/*
 * Editable vehicle browser that opens a fresh VeiculoViewEdit for editing and adds a company
 * condition on top of the base list conditions.
 */
using System.Windows.Forms;

using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.TableLayoutControl;
using DevExpress.XtraEditors;
using System.Linq.Expressions;

namespace Dalnovio.Feature.Veiculo
{
    public class VeiculoViewBrowser : YodaViewBrowserEdit<VeiculoEntity>
    {
        public override string GetCaption()
        {
            return "Veículo";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // A new edit view is built on every call, and the entity passed in is not used here.
            return new VeiculoViewEdit();
        }


        public override void RegisterConditions(VeiculoEntity a_entity)
        {

            base.RegisterConditions(a_entity);
            // Pushed after the base conditions so those stay in place; the expression is built by
            // ExpressionForEmpresa over the empresa column of VeiculoEntity.
            base.PushCondition(CoreApplicationAuthenticationController.ExpressionForEmpresa<VeiculoEntity>("empresa"));
        }

    }
}
