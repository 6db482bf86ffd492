/*
 * Detail grid of contract item rows for an assembly. Its new-record button opens a custom add form
 * instead of the framework's EventNewRecord flow. The owner must assign obterdadosmontagem, which
 * supplies the Guid handed to that form, and the grid refreshes after the form. The alter button
 * is hidden, and deletes go through PedidoItemMontagemPropostaItemContratoController.
 */
using System;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;

namespace Dalnovio.Feature.Negocio
{
    class PedidoItemMontagemPropostaItemContratoViewBrowserEditDetail : YodaViewBrowserEditDetail<PedidoItemMontagemPropostaItemContratoEntity>
    {
        /// <summary>
        /// Must be assigned before the new button is clicked; if it is null, invoking it throws,
        /// and the handler catches that and shows the message as an alert.
        /// </summary>
        public ObterDadosMontagem obterdadosmontagem;
        public object AfterRefreshCallbacks { get; private set; }

        public override string GetCaption()
        {
            return "Itens";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new PedidoItemMontagemPropostaItemContratoViewEdit();
        }

        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();

            this.RegisterRequestEvent(
                new YodaViewAutoSaveAction(
                    a_sender =>
                    {
                        return new PedidoItemMontagemPropostaItemContratoController().Delete(a_sender as PedidoItemMontagemPropostaItemContratoEntity);
                    }
                ),
                YodaViewAutoSaveRule.Delete
            );
        }

        public override void Init()
        {
            base.Init();
            // Detached after base.Init so that clicking new runs only the custom handler, not the
            // framework's EventNewRecord.
            this.LayoutView.sb_new_record.Click -= this.ActionControl.EventNewRecord;
            this.LayoutView.sb_alter_record.Visible = false;
            // AdicionarItensMontagem_Click is called once here and returns the lambda, so one
            // handler is subscribed per Init call.
            this.LayoutView.sb_new_record.Click += AdicionarItensMontagem_Click();
        }

        private EventHandler AdicionarItensMontagem_Click()
        {
            return (a, b) =>
            {
                try
                {
                    // Any exception from the delegate, the form or Refresh is caught below and
                    // shown as an alert; the grid refreshes only when nothing before it threw.
                    var input = obterdadosmontagem();
                    MiscelaniaExtensionForm.CallForm<PedidoItemMontagemPropostaItemContratoAdicionar>(new PedidoItemMontagemPropostaItemContratoAdicionar(input));

                    this.Refresh();
                }
                catch (Exception e)
                {
                    GUI.AlertMessage(e.Message);
                }
            };
        }

        /// <summary>
        /// Signature of the callback that supplies the Guid passed to
        /// PedidoItemMontagemPropostaItemContratoAdicionar.
        /// </summary>
        public delegate Guid ObterDadosMontagem();
    }
}
