/*
 * Names the two data source observer actions: NewPage and PositionChanged.
 */
namespace Dalnovio.Framework.Yoda
{
    public enum YodaDataSourceObserverAction
    {
        NewPage,
        PositionChanged
    }
}
