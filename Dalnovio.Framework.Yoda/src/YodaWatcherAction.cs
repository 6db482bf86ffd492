namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// After an edit changed records the browser does not hold as its current row, the browser
    /// sharing the Watcher reloads (YodaViewEditObserverAction.RefreshBrowser).
    /// </summary>
    public static class YodaWatcherAction
    {
        public const int AfterAlter = (int)YodaViewEditObserverAction.RefreshBrowser;
    }
}
