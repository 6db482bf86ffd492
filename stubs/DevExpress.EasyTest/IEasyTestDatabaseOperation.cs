// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// drops or restores a test database.
namespace DevExpress.EasyTest.Framework {
    public interface IEasyTestDatabaseOperation {
        void Drop(TestDatabase database);
        void Restore(TestDatabase database);
    }
}
