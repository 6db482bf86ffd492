namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// The edit view sends its current record to its Watcher; the number is that of
    /// YodaViewEditObserverAction.ChangedCurrent.
    /// </summary>
    public static class YodaViewNotifyState
    {
        public const int Current = (int)YodaViewEditObserverAction.ChangedCurrent;
    }
}
