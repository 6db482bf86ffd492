namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// What a data source tells its observer about its cursor; the numbers are those of
    /// YodaDataSourceObserverAction.
    /// </summary>
    public enum ObserverOperation
    {
        EventPositionChanged = (int)YodaDataSourceObserverAction.PositionChanged
    }
}
