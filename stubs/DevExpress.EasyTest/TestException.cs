// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// a test that failed (a check that did not hold, a script error); the logger reports it as Failed.
namespace DevExpress.EasyTest.Framework {
    public class TestException : EasyTestException {
        public TestException(string message, PositionInScript positionInScript) : base(message, positionInScript) { }
    }
}
