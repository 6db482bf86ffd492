/*
 * Starts the template-preview form; Application.Run blocks until that form closes.
 */
using docEngineNet.XML;
using System.Windows.Forms;

namespace docEngineNet.Actions
{ 
    public class ActionPreviewTemplate : IAction
    {
        public void Execute()
        {
            Application.Run(new ViewPreviewTemplate()); 
        }// metodo execute
    }
}
