/*
 * Wraps a route action so exceptions thrown while it runs are caught instead of escaping. Without
 * a handler the error message is shown in a dialog. With a handler, it is registered with the
 * Runner singleton and made current while the action runs, called on a caught exception, and
 * removed in finally.
 */
using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda.Util;
using System;
using System.Windows.Forms;

namespace Dalnovio.Framework.CoreApplication
{
    public class CoreApplicationRouteActionGuardian : SimpleSingleton<CoreApplicationRouteActionGuardian>, ISafelyExecuteRouteAction
    {
        protected CoreApplicationRouteExecute GuardRouteActionWithoutHandler(CoreApplicationRouteExecute ExecuteAction) =>
            new CoreApplicationRouteExecute((ParentControl) =>
            {
                try
                {
                    ExecuteAction(ParentControl);
                }
                catch (System.Exception e)
                {
                    Dalnovio.Common.Utils.GUI.ErrorMessage(string.Format("Erro : {0}", e.Message));
                }
            });

        /// <summary>
        /// A null OnError selects the plain wrapper that only shows an error dialog.
        /// </summary>
        public CoreApplicationRouteExecute GuardRouteAction(CoreApplicationRouteExecute ExecuteAction, Action<Exception> OnError = null) {
            if (OnError == null)
                return GuardRouteActionWithoutHandler(ExecuteAction);

            return new CoreApplicationRouteExecute((ParentControl) =>
            {
                // Registered before the try so that the finally block can remove it whether the
                // action succeeds or fails.
                Guid idHandler = SimpleSingleton<Runner>.GetInstance().AddErrorHandler(OnError);
                try
                {
                    SimpleSingleton<Runner>.GetInstance().SetCurrentErrorHandler(idHandler);
                    ExecuteAction(ParentControl);
                }
                catch (Exception e)
                {
                    // An exception thrown by OnError itself is shown as an error message instead
                    // of propagating.
                    try
                    {
                        OnError(e);
                    }catch(Exception ex)
                    {
                        GUI.ErrorMessage(string.Format("Erro protegido: {0}", ex.Message));
                    }
                }
                finally
                {
                    SimpleSingleton<Runner>.GetInstance().RemoveErrorHandler(idHandler);
                }
            });
        }
    }
}
