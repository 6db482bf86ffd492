// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// drives a running application: executes the script commands the runner has no class for.
namespace DevExpress.EasyTest.Framework {
    public interface ICommandAdapter {
        void Execute(Command command);
    }
}
