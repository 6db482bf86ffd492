// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// the runner's settings: applications, databases, aliases, time limits (in minutes), and the
// per-application settings TestExecutor publishes for the adapters (EnableUpperCaseCore,
// ActionsMapCore).
using System.Collections.Generic;

namespace DevExpress.EasyTest.Framework {
    public class Options {
        public static bool EnableUpperCaseCore;
        public static readonly Dictionary<string, ActionMap> ActionsMapCore = new Dictionary<string, ActionMap>();

        public Dictionary<string, TestApplication> Applications { get; } = new Dictionary<string, TestApplication>();
        public Dictionary<string, TestDatabase> TestDatabases { get; } = new Dictionary<string, TestDatabase>();
        public Dictionary<string, string> Aliases { get; } = new Dictionary<string, string>();
        // Alias values by profile name; those of ProfileName replace the plain Aliases.
        public Dictionary<string, Dictionary<string, string>> Overrides { get; } = new Dictionary<string, Dictionary<string, string>>();
        public string ProfileName { get; set; }
        public string ScriptsPath { get; set; }
        public int DefaultTimeout { get; set; } = 5;
        public int WaitForInputIdle { get; set; }
        // Names of the applications run in upper-case mode.
        public string EnableUpperCase { get; set; } = "";
        public List<ActionMap> ActionsMap { get; } = new List<ActionMap>();
        public bool RepeatWarningTest { get; set; }
    }
}
