namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Register asks the browser sharing the edit view's Watcher to start a new record; the number
    /// is that of YodaViewEditObserverAction.NewRecord.
    /// </summary>
    public static class YodaStatusView
    {
        public const int Register = (int)YodaViewEditObserverAction.NewRecord;
    }
}
