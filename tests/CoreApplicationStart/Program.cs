// Test start of the shell (Dalnovio.Framework.CoreApplication); the program's own start comes with Dalnovio.Locacoes. Shows the
// ribbon window of CoreApplicationMain for TestApplication, which asks for the login (the login
// form, or the ERP command line: args[2] user, args[4] encoded password, args[6] index of the
// connection in dalnovio.ini). Prints "janela: <title>: <texts>" for each modal window that opens;
// with START_CLOSE_DIALOGS=1 it also closes each message box, as its OK button would.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using Dalnovio.Framework.CoreApplication;

namespace CoreApplicationStart
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            var view = CoreApplicationMain.Run(new TestApplication());
            bool close = Environment.GetEnvironmentVariable("START_CLOSE_DIALOGS") == "1";
            var shown = new HashSet<Form>();
            TestSupport.Dialogs.Run(() => Application.Run(view), form =>
            {
                if (shown.Add(form)) Console.WriteLine("janela: " + form.Text + ": " + TestSupport.Dialogs.TextOf(form));
                return close && form.Text != "Licenciamento" && !(form is CoreApplicationViewFormAuthentication);
            });
            Console.WriteLine("usuario: " + SimpleSingleton<DataBaseSessionSingleton>.GetInstance().GetSession().User?.Codigo);
        }
    }
}
