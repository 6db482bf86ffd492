// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// an application under test, as the options define it. Parameters read by the runner:
// "Adapter" (assembly-qualified type name of its IApplicationAdapter), "LogFileName" (its log).
using System;
using System.Collections.Generic;

namespace DevExpress.EasyTest.Framework {
    public class TestApplication {
        public TestApplication(string name) {
            Name = name;
        }
        public string Name { get; private set; }
        public bool Ignored { get; set; }
        public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string FindParamValue(string name) {
            string value;
            return Parameters.TryGetValue(name, out value) ? value : null;
        }
    }
}
