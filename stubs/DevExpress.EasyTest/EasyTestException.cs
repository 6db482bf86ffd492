// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// an error of a test, with the script position it happened at.
using System;

namespace DevExpress.EasyTest.Framework {
    public class EasyTestException : Exception {
        public EasyTestException(string message, PositionInScript positionInScript) : base(message) {
            PositionInScript = positionInScript;
        }
        public PositionInScript PositionInScript { get; set; }
    }
}
