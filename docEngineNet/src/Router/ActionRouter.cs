/*
 * Reads the action code from the command line, builds the matching action and runs it, passing any
 * failure on to the caller.
 */
using docEngineNet.XML;
using System;

namespace docEngineNet.Router
{
    public class ActionRouter
    {
        public static void Execute()
        {
            try
            {
                var action = ActionFactory.Get(ShellParameters.GetInstance().GetActionType());

                action.Execute();
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

    }
}
