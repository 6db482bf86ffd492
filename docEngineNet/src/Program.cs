using docEngineNet.Router;
using System;

namespace docEngineNet
{
    static class Program
    {
        /// <summary>
        /// Runs the action the command line names (action=N and its key=value parameters).
        /// </summary>
        [STAThread]
        static void Main()
        {
            ActionRouter.Execute();
        }
    }
}
