/*
 * Lists the billing items of a proposal. Rows are edited in PropostaItemFaturamentoViewEdit and
 * deleted through PropostaItemFaturamentoController, and paging is left to the base class.
 */
using Dalnovio.API;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;
using Dalnovio.Framework.TableLayoutControl;
using System.Windows.Forms;

namespace Dalnovio.Feature.Negocio
{
    public class PropostaItemFaturamentoViewBrowserEditDetail : YodaViewBrowserEditDetail<PropostaItemFaturamentoEntity>
    {


        public override string GetCaption()
        {
            return "Itens de Faturamento";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            // Returns the held ViewEdit when there is one, otherwise a new
            // PropostaItemFaturamentoViewEdit.
            if (this.ViewEdit == null)
            {
                return new PropostaItemFaturamentoViewEdit();
            }
            else
                return this.ViewEdit;
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Adds delete to the base actions, and each delete creates its own controller.
            this.RegisterRequestEvent(new YodaViewAutoSaveAction((a_sender) =>
            {
                return (new PropostaItemFaturamentoController()).Delete((PropostaItemFaturamentoEntity)a_sender);
            }), YodaViewAutoSaveRule.Delete);
        }
        
    }
}
