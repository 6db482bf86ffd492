// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// a captured view of a test run (screen image, log text) saved with the test's log; a view
// with no stream is left out.
using System.IO;

namespace DevExpress.EasyTest.Framework {
    public class ApplicationView {
        public string applicationViewName;
        public Stream applicationViewStream;

        public ApplicationView(string name, Stream stream) {
            applicationViewName = name;
            applicationViewStream = stream;
        }
    }
}
