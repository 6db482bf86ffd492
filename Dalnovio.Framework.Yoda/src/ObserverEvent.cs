namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Observer codes by observer: TargetContext for the view's target observer (the edit view's
    /// Watcher), DataSourceContext for a data source's own observer. The numbers are those of
    /// YodaViewEditObserverAction and YodaDataSourceObserverAction.
    /// </summary>
    public static class ObserverEvent
    {
        public static class TargetContext
        {
            public const int ChangeCurrent = (int)YodaViewEditObserverAction.ChangedCurrent;
            /// <summary>The view's controls are ready: observers attach their handlers.</summary>
            public const int ControlStateChanged = (int)YodaViewEditObserverAction.RegisterEvents;
            public const int ClearCurrent = (int)YodaViewEditObserverAction.Empty;
            public const int ChangedResultSetCount = (int)YodaViewEditObserverAction.ChangedResultSetCount;
        }

        public static class DataSourceContext
        {
            public const int NewPage = (int)YodaDataSourceObserverAction.NewPage;
        }
    }
}
