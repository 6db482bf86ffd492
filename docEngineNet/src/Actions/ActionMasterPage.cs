/*
 * Starts the page-master form; Application.Run blocks until that form closes.
 */
using docEngineNet.XML;

using System.Windows.Forms;

namespace docEngineNet.Actions
{
    public class ActionMasterPage : IAction
    {
        public void Execute()
        {
            Application.Run(new ViewPageMaster());
        }// metodo execute
    }
}
