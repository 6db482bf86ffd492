/*
 * Detail grid of a contract's e-mail contacts. Records open in ContratoEmailViewEdit, which
 * registers its own insert and update saves. This grid adds only the delete action, passing the
 * selected entity to EmailContratoController.Delete and returning its result.
 */
using Dalnovio.API;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Contrato
{
    class ContratoEmailsViewBrowserEditDetail : YodaViewBrowserEditDetail<EmailContratoEntity>
    {
        public Guid contrato { get; set; }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ContratoEmailViewEdit();
        }

        public override string GetCaption()
        {
            return "E-mails";
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            base.RegisterRequestEvent(
                new YodaViewAutoSaveAction(entity => new EmailContratoController().Delete(entity as EmailContratoEntity)), 
                YodaViewAutoSaveRule.Delete
            );
        }
    }
}
