// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// an application adapter that adds its own command classes to the parser (ScriptParser.RegisterCommand).
namespace DevExpress.EasyTest.Framework {
    public interface ICommandsRegistrator {
        void RegisterCommands(ScriptParser parser);
    }
}
