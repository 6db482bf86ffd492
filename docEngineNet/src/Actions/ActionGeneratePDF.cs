/*
 * Runs the PDF-generation controller as the generate-PDF action.
 */
using docEngineNet.Controller;

namespace docEngineNet.Actions
{
    internal class ActionGeneratePDF : IAction
    {
        public void Execute()
        {
            new ControllerDocumentGerenatePDF().execute();
        }
    }
}
