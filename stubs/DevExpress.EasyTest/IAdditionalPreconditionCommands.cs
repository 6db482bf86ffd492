// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// an application adapter that takes the script's #Precondition commands.
using System.Collections.Generic;

namespace DevExpress.EasyTest.Framework {
    public interface IAdditionalPreconditionCommands {
        void SetPreconditions(List<Command> commands);
    }
}
