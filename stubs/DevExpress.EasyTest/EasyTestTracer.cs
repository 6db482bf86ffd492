// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// the runner's trace, written to System.Diagnostics.Trace with the time.
using System;
using System.Diagnostics;

namespace DevExpress.EasyTest.Framework {
    public class EasyTestTracer {
        public static EasyTestTracer Tracer { get; } = new EasyTestTracer();

        public void LogText(string text) {
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
        }
    }
}
