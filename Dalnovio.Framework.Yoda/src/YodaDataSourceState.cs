/*
 * States a browser data source reports through its GetSate method.
 */
namespace Dalnovio.Framework.Yoda
{
    public enum YodaDataSourceState
    {
        Initializing,
        InCache,
        InDataBase,
        Failing
    }
}
