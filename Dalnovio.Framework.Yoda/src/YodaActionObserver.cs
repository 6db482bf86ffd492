namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// What a data source tells its observer about its queries: a page of rows arrived (the
    /// NewPage of YodaDataSourceObserverAction).
    /// </summary>
    public enum YodaActionObserver
    {
        AfterExecuteQueryDataSource = (int)YodaDataSourceObserverAction.NewPage
    }
}
