// Example application under test for the host: a note held in memory, driven by the script
// commands Type <text>, CheckText <text> and Wait <seconds>.
using System;
using System.IO;
using System.Text;
using System.Threading;
using DevExpress.EasyTest.Framework;

namespace EasyTestHost {
    /// <summary>
    /// One object serves as both the application adapter and its command adapter, so commands act
    /// on the note that RunApplication set up.
    /// </summary>
    public class NotesAdapter : IApplicationAdapter, ICommandAdapter {
        /// <summary>
        /// Empty while the application runs, and null once it is closed or killed.
        /// </summary>
        string text;

        public void RunApplication(TestApplication application) {
            text = "";
        }

        public void CloseApplication() {
            text = null;
        }

        public void KillApplication(TestApplication application, KillApplicationConext context) {
            text = null;
        }

        public ICommandAdapter CreateCommandAdapter() {
            return this;
        }

        public ApplicationView[] GetApplicationViews() {
            // A null note is shown as an empty Text view.
            return new[] { new ApplicationView("Text", new MemoryStream(Encoding.UTF8.GetBytes(text ?? ""))) };
        }

        public void Execute(Command command) {
            string value = command.Parameters.MainParameter.Value;
            // Type appends, so Type "Hel" then Type "lo" leaves "Hello". CheckText compares
            // exactly and is case-sensitive. Wait parses its seconds with the current culture. Any
            // other command name throws.
            if (command.Name == "Type")
                text += value;
            else if (command.Name == "CheckText") {
                if (text != value)
                    throw new TestException("The text is '" + text + "', not '" + value + "'", null);
            } else if (command.Name == "Wait")
                Thread.Sleep(TimeSpan.FromSeconds(double.Parse(value)));
            else
                throw new NotSupportedException("Notes has no command " + command.Name);
        }

        public void Dispose() { }
    }
}
