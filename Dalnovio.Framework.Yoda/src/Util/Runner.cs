/*
 * Central exception handling for UI actions. A singleton keeps a registry of error handlers keyed
 * by Guid, with one of them marked as current. The static Run executes an action. On failure it
 * first lets disconnection handling consume the exception; otherwise it calls the current handler
 * and then closes the form that holds the control. RunWithErrorHandling does the same but uses a
 * per-call handler and closes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;

namespace Dalnovio.Framework.Yoda.Util
{
    public class Runner : SimpleSingleton<Runner>
    {
        /// <summary>
        /// Created lazily by GetErrorHandlers, so members read the registry through that method
        /// rather than this property.
        /// </summary>
        protected Dictionary<Guid, Action<Exception>> ErrorHandlers { get; set; }
        /// <summary>
        /// Guid.Empty means no handler was chosen, and GetCurrentErrorHandler then falls back to
        /// the last registered value.
        /// </summary>
        protected Guid CurrentErrorHandler { get; set; }

        protected Dictionary<Guid, Action<Exception>> GetErrorHandlers()
        {
            if (this.ErrorHandlers == null) this.ErrorHandlers = new Dictionary<Guid, Action<Exception>>();
            return this.ErrorHandlers;
        }

        /// <summary>
        /// A duplicate id makes Dictionary.Add throw; adding a handler does not make it current.
        /// </summary>
        public Guid AddErrorHandler(Action<Exception> handler, Guid id)
        {
            this.GetErrorHandlers().Add(id, handler);
            return id;
        }

        public Guid AddErrorHandler(Action<Exception> handler)
        {
            return this.AddErrorHandler(handler, Guid.NewGuid());
        }

        /// <summary>
        /// When the current handler is removed, the current id moves to the last remaining key, or
        /// to Guid.Empty when none remain.
        /// </summary>
        public Boolean RemoveErrorHandler(Guid id)
        {
            Boolean removed = this.GetErrorHandlers().Remove(id);
            if (this.CurrentErrorHandler == id) this.CurrentErrorHandler = this.GetErrorHandlers().Keys.DefaultIfEmpty(Guid.Empty).Last();
            return removed;
        }

        /// <summary>
        /// An unknown id leaves the current handler unchanged and returns false.
        /// </summary>
        public Boolean SetCurrentErrorHandler(Guid id)
        {
            if (this.GetErrorHandlers().ContainsKey(id))
            {
                this.CurrentErrorHandler = id;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// An id that is not registered throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public Action<Exception> GetErrorHandler(Guid ErrorHandlerId)
        {
            return this.GetErrorHandlers()[ErrorHandlerId];
        }

        /// <summary>
        /// Virtual, so a subclass can change it; it is used only while the registry is empty.
        /// </summary>
        protected virtual Action<Exception> DefaultErrorHandler()
        {
            return (e) => GUI.ErrorMessage(String.Format("Erro Interno: {0}", e.Message));
        }

        /// <summary>
        /// With no current id set, for example right after adding handlers A then B, the last value
        /// in enumeration order (B here) handles the error.
        /// </summary>
        public Action<Exception> GetCurrentErrorHandler()
        {
            if (this.GetErrorHandlers().Count > 0)
                return this.CurrentErrorHandler!= Guid.Empty ? this.GetErrorHandlers()[this.CurrentErrorHandler] : this.GetErrorHandlers().Values.Last();
            else
                return this.DefaultErrorHandler();
        }

        /// <summary>
        /// Climbs the parent chain until it reaches a Form or a null parent; a control that is an
        /// IYodaLayoutView jumps straight to its main form.
        /// </summary>
        public void Close(Control ctrl)
        {
            if (ctrl != null)
            {
                if (ctrl is Form) (ctrl as Form).Close();
                else this.Close(ctrl is IYodaLayoutView ? (ctrl as IYodaLayoutView).GetMainForm() : ctrl.Parent);
            }
        }

        public static void Run(Action act, Control ctrl = null)
        {
            try
            {
                // With a control, the action is passed through the control's UpdateUI extension
                // rather than called directly.
                if (ctrl != null)
                    ctrl.UpdateUI(() => act());
                else
                    act();
            }
            catch (Exception e)
            {
                // When the exception is treated as a lost session, the method returns without
                // calling any handler and without closing the form.
                if (SessaoConexaoHelper.TratarSeDesconexao(e))
                {
                    return;
                }
                try
                {
                    try
                    {
                        // Handler lookup happens at failure time, so whichever handler is current
                        // then receives the exception.
                        SimpleSingleton<Runner>.GetInstance().GetCurrentErrorHandler()(e);
                    }
                    catch (Exception ei)
                    {
                        // A handler that throws is reported with this second message instead of
                        // propagating.
                        GUI.ErrorMessage(String.Format("Erro Interno (2): {0}", ei.Message));
                    }
                }
                finally
                {
                    // Runs even if the fallback message fails; a null control makes Close a no-op.
                    SimpleSingleton<Runner>.GetInstance().Close(ctrl);
                }
            }
        }

        /// <summary>
        /// Catches the action's exceptions and only reports them; nothing is closed and the
        /// registered handlers are not consulted.
        /// </summary>
        public static void RunWithErrorHandling(Action act, Action<Exception> ErrorHandler = null)
        {
            try
            {
                act();
            }
            catch (Exception e)
            {
                // Same disconnection check as Run; the per-call handler takes precedence over the
                // generic message.
                if (SessaoConexaoHelper.TratarSeDesconexao(e))
                    return;
                else if (ErrorHandler != null)
                    ErrorHandler(e);
                else
                    GUI.ErrorMessage(String.Format("Ocorreu um erro: {0}", e.Message));
            }
        }

    }
}
