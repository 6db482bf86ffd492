// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// the parameters of a script command: the text after its name (MainParameter) and the
// "Name = Value" lines below it.
using System.Collections.Generic;

namespace DevExpress.EasyTest.Framework {
    public class ParameterList : List<Parameter> {
        public Parameter MainParameter { get; set; } = new Parameter("", "");
    }
}
