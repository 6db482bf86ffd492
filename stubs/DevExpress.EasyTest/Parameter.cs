// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// a parameter of a script command.
namespace DevExpress.EasyTest.Framework {
    public class Parameter {
        public Parameter(string name, string value) {
            Name = name;
            Value = value;
        }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }
}
