// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// an application adapter that drops and restores the test databases itself.
namespace DevExpress.EasyTest.Framework {
    public interface IEasyTestAdapterDatabaseOperation {
        void DropDatabases(IEasyTestDatabaseOperation operation, TestDatabase database, TestApplication application);
        void RestoreDatabases(IEasyTestDatabaseOperation operation, TestDatabase database, TestApplication application);
    }
}
