// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// a command of a test script. A command the runner has no class for is handed to the
// application's command adapter as it stands.
namespace DevExpress.EasyTest.Framework {
    public class Command {
        public string Name { get; set; }
        public PositionInScript StartPosition { get; set; }
        // The applications the command runs for; empty: all.
        public string[] ApplicationNames { get; set; } = new string[0];
        public ParameterList Parameters { get; } = new ParameterList();

        public virtual void Execute(ICommandAdapter adapter) {
            adapter.Execute(this);
        }
    }
}
