// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// what a script's # lines state.
using System;
using System.Collections.Generic;

namespace DevExpress.EasyTest.Framework {
    public class TestParameters {
        public List<string> ApplicationNames { get; set; } = new List<string>();
        public List<string> DatabasesToDrop { get; set; } = new List<string>();
        public List<string> DatabasesToRestore { get; set; } = new List<string>();
        public TimeSpan TimeLimit { get; set; }
        public TimeSpan WaitForInputIdle { get; set; }
    }
}
