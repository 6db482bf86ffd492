// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// a database a script drops or restores; Type is the full name of its IEasyTestDatabaseOperation.
namespace DevExpress.EasyTest.Framework {
    public class TestDatabase {
        public string DBName { get; set; }
        public string Type { get; set; }
    }
}
