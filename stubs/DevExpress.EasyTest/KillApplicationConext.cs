// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// why an application is being closed.
namespace DevExpress.EasyTest.Framework {
    public enum KillApplicationConext {
        TestNormalEnded
    }
}
