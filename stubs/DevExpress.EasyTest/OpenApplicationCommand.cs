// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// the script command "*OpenApplication", which the executor runs itself.
namespace DevExpress.EasyTest.Framework.Commands {
    public class OpenApplicationCommand : Command { }
}
