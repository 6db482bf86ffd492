namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// The document typed on the form now belongs to another record: the browser sharing the
    /// Watcher takes it as its search text (YodaViewEditObserverAction.SetSearchText).
    /// </summary>
    public static class YodaWatcherEventType
    {
        public const int ChangeDocumentNumberOnForm = (int)YodaViewEditObserverAction.SetSearchText;
    }
}
