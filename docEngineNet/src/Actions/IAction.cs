/*
 * Declares the parameterless Execute method that each action class implements.
 */
namespace docEngineNet.Actions
{ 
    public interface IAction
    {
        void Execute();
    }
}
