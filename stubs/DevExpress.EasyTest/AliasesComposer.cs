// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// replaces %Name% in script lines by the alias values, the profile's overrides first.
using System.Collections.Generic;

namespace DevExpress.EasyTest.Framework {
    public class AliasesComposer {
        readonly Dictionary<string, string> aliases;

        public AliasesComposer(Dictionary<string, string> aliases, string profileName, Dictionary<string, Dictionary<string, string>> overrides) {
            this.aliases = new Dictionary<string, string>(aliases);
            Dictionary<string, string> profile;
            if (profileName != null && overrides.TryGetValue(profileName, out profile))
                foreach (KeyValuePair<string, string> alias in profile)
                    this.aliases[alias.Key] = alias.Value;
        }

        public string Compose(string line) {
            foreach (KeyValuePair<string, string> alias in aliases)
                line = line.Replace("%" + alias.Key + "%", alias.Value);
            return line;
        }
    }
}
