// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// the outcome of a test for one application.
namespace DevExpress.EasyTest.Framework.Loggers {
    public enum TestState {
        Passed,
        Warning,
        Failed,
        Ignored
    }
}
