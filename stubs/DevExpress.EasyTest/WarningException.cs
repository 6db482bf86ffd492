// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// a test that could not run properly (application not opened, unexpected error, timeout); the
// logger reports it as Warning.
namespace DevExpress.EasyTest.Framework {
    public class WarningException : EasyTestException {
        public WarningException(string message) : base(message, null) { }
        public WarningException(string message, PositionInScript positionInScript) : base(message, positionInScript) { }
    }
}
