// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// a line of a test script (1-based).
namespace DevExpress.EasyTest.Framework {
    public class PositionInScript {
        public PositionInScript(int lineNumber) {
            LineNumber = lineNumber;
        }
        public int LineNumber { get; private set; }
        public override string ToString() {
            return "line " + LineNumber;
        }
    }
}
