// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// reads a test script into its parameters and commands. Lines:
//   ; comment
//   #Application Name | #DropDB Name | #RestoreDB Name | #TimeLimit hh:mm:ss | #Precondition *Command ...
//   *Command[@App1,App2] main parameter
//   Name = Value            (a parameter of the command above)
// %Alias% is replaced first. Each parse starts new lists (the executor may still be going
// through the previous ones); a time limit stays until a script states another.
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.EasyTest.Framework.Commands;

namespace DevExpress.EasyTest.Framework {
    public class ScriptParser {
        readonly Dictionary<string, Type> additionalCommands = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public TestParameters TestParameters { get; } = new TestParameters();
        public List<Command> Commands { get; private set; } = new List<Command>();
        public List<Command> PreconditionCommands { get; private set; } = new List<Command>();

        // Adapters (ICommandsRegistrator) register their own Command classes by script name.
        public void RegisterCommand(string name, Type commandType) {
            additionalCommands[name] = commandType;
        }

        public void ClearAdditionalCommands() {
            additionalCommands.Clear();
        }

        public void ParseTest(Stream stream, AliasesComposer aliases, string scriptsPath, string applicationName) {
            TestParameters.ApplicationNames = new List<string>();
            TestParameters.DatabasesToDrop = new List<string>();
            TestParameters.DatabasesToRestore = new List<string>();
            Commands = new List<Command>();
            PreconditionCommands = new List<Command>();
            StreamReader reader = new StreamReader(stream);
            string line;
            for (int number = 1; (line = reader.ReadLine()) != null; number++) {
                line = aliases.Compose(line).Trim();
                PositionInScript position = new PositionInScript(number);
                string[] words = line.Split(new[] { ' ' }, 2);
                string value = words.Length > 1 ? words[1].Trim() : "";
                if (line == "" || line.StartsWith(";"))
                    continue;
                else if (words[0] == "#Application")
                    TestParameters.ApplicationNames.Add(value);
                else if (words[0] == "#DropDB")
                    TestParameters.DatabasesToDrop.Add(value);
                else if (words[0] == "#RestoreDB")
                    TestParameters.DatabasesToRestore.Add(value);
                else if (words[0] == "#TimeLimit")
                    TestParameters.TimeLimit = TimeSpan.Parse(value);
                else if (words[0] == "#Precondition" && value.StartsWith("*"))
                    PreconditionCommands.Add(CreateCommand(value, position));
                else if (line.StartsWith("*"))
                    Commands.Add(CreateCommand(line, position));
                else if (line.Contains("=") && Commands.Count > 0 && !line.StartsWith("#")) {
                    string[] pair = line.Split(new[] { '=' }, 2);
                    Commands[Commands.Count - 1].Parameters.Add(new Parameter(pair[0].Trim(), pair[1].Trim()));
                } else
                    throw new TestException("Cannot parse the script line '" + line + "'", position);
            }
        }

        Command CreateCommand(string line, PositionInScript position) {
            string[] words = line.Substring(1).Split(new[] { ' ' }, 2);
            string[] nameAndApplications = words[0].Split('@');
            string name = nameAndApplications[0];
            Type type;
            Command command = additionalCommands.TryGetValue(name, out type) ? (Command)Activator.CreateInstance(type)
                : name == "OpenApplication" ? new OpenApplicationCommand()
                : name == "ReopenApplication" ? new ReopenApplicationCommand() : new Command();
            command.Name = name;
            command.StartPosition = position;
            if (nameAndApplications.Length > 1)
                command.ApplicationNames = nameAndApplications[1].Split(',');
            command.Parameters.MainParameter = new Parameter("", words.Length > 1 ? words[1].Trim() : "");
            return command;
        }
    }
}
