// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// the log file of the application under test (its "LogFileName" parameter), saved with the test's log.
using System.IO;

namespace DevExpress.EasyTest.Framework.Utils {
    public class ApplicationLogHelper {
        readonly string logFileName;

        public ApplicationLogHelper(string logFileName) {
            this.logFileName = logFileName;
        }

        public ApplicationView GetApplicationLog() {
            bool found = !string.IsNullOrEmpty(logFileName) && File.Exists(logFileName);
            return new ApplicationView("ApplicationLog", found ? new MemoryStream(File.ReadAllBytes(logFileName)) : null);
        }
    }
}
