// Example host of DevExpress.EasyTest.Framework's TestExecutor: builds the runner's options for the Notes application and
// runs one script (RunTest) or several (RunBatch). Exit code 0 when every result passed.
using System;
using System.IO;
using DevExpress.EasyTest.Framework;
using DevExpress.EasyTest.Framework.Loggers;

namespace EasyTestHost {
    static class Program {
        static int Main(string[] args) {
            Options options = new Options();
            TestApplication notes = new TestApplication("Notes");
            notes.Parameters["Adapter"] = typeof(NotesAdapter).AssemblyQualifiedName;
            options.Applications.Add(notes.Name, notes);
            options.Aliases["Greeting"] = "Hello";
            TestExecutor executor = new TestExecutor(options);
            if (args.Length > 1)
                executor.RunBatch(args);
            else
                executor.RunTest(args.Length == 1 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.ets"));
            return Logger.Instance.Results.Count > 0 && Logger.Instance.Results.TrueForAll(r => r.State == TestState.Passed) ? 0 : 1;
        }
    }
}
