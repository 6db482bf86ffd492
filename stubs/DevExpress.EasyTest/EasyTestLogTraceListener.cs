// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// collects the trace of the current application run, saved with its log as "TestExecutorLog".
using System.Diagnostics;
using System.IO;
using System.Text;

namespace DevExpress.EasyTest.Framework {
    public class EasyTestLogTraceListener : TraceListener {
        static EasyTestLogTraceListener current;
        readonly StringBuilder text = new StringBuilder();

        public static void Init() {
            if (current != null)
                Trace.Listeners.Remove(current);
            current = new EasyTestLogTraceListener();
            Trace.Listeners.Add(current);
        }

        public static ApplicationView GetTestExecutorLog() {
            return new ApplicationView("TestExecutorLog", current == null ? null : new MemoryStream(Encoding.UTF8.GetBytes(current.ToString())));
        }

        public override void Write(string message) {
            lock (text) text.Append(message);
        }

        public override void WriteLine(string message) {
            lock (text) text.AppendLine(message);
        }

        public override string ToString() {
            lock (text) return text.ToString();
        }
    }
}
