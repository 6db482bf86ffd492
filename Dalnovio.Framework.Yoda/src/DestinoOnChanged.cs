namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Who an edit view tells that its record changed: the view itself (it reloads the record) or
    /// the browsers sharing its Watcher (they replace the row); the numbers are those of
    /// YodaViewEditObserverAction.
    /// </summary>
    public static class DestinoOnChanged
    {
        public const int View = (int)YodaViewEditObserverAction.ChangedCurrent;
        public const int Browsers = (int)YodaViewEditObserverAction.Updated;
    }
}
