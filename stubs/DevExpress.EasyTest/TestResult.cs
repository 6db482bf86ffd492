// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// the logged outcome of one test script for one application.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.EasyTest.Framework.Loggers;

namespace DevExpress.EasyTest.Framework {
    public class TestResult {
        public string TestName { get; set; }
        public string FileName { get; set; }
        public string ApplicationName { get; set; }
        public TestState State { get; set; }
        public List<string> Errors { get; } = new List<string>();
        public List<ApplicationView> Views { get; } = new List<ApplicationView>();
        public DateTime Started { get; set; }
        public TimeSpan Duration { get; set; }

        public override string ToString() {
            return string.Format("{0} [{1}]: {2} in {3:0.00}s{4}{5}", TestName, ApplicationName, State, Duration.TotalSeconds,
                string.Concat(Errors.Select(e => Environment.NewLine + "  error: " + e)),
                Views.Count == 0 ? "" : Environment.NewLine + "  views: " + string.Join(", ", Views.Select(v => v.applicationViewName + " (" + v.applicationViewStream.Length + " bytes)")));
        }
    }
}
