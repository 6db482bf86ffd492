/*
 * Action for viewing a PDF; Execute throws an Exception with a fixed message.
 */
using System;

namespace docEngineNet.Actions
{ 
    public class ActionViewPDF : IAction
    {
        public void Execute()
        {
            throw new Exception("Action ActionViewPDF executada");
        }
    }
}
