// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// an action of one application renamed for the scripts (OldAction is what scripts say).
namespace DevExpress.EasyTest.Framework {
    public class ActionMap {
        public string AppName { get; set; }
        public string OldAction { get; set; }
        public string NewAction { get; set; }
    }
}
