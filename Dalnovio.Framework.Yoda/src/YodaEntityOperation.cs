namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Observer codes the browser data control sends to and receives from its target observer
    /// (shared with the edit view when a browser opens one) and its data source. They are the
    /// codes of YodaViewEditObserverAction and YodaDataSourceObserverAction under the names the
    /// browser uses, so both sides meet on the same number.
    /// </summary>
    public static class YodaEntityOperation
    {
        /// <summary>A search or refresh is starting.</summary>
        public const int Reset = (int)YodaViewEditObserverAction.Searching;
        /// <summary>The result is empty: no current record.</summary>
        public const int Clear = (int)YodaViewEditObserverAction.Empty;
        /// <summary>The current record is this one.</summary>
        public const int Set = (int)YodaViewEditObserverAction.ChangedCurrent;
        /// <summary>The number of records changed (after an insert or a removal).</summary>
        public const int SetAfterInsert = (int)YodaViewEditObserverAction.ChangedResultSetCount;
        /// <summary>A record was saved (inserted or updated).</summary>
        public const int Insert = (int)YodaViewEditObserverAction.Updated;
        public const int Delete = (int)YodaViewEditObserverAction.Deleted;
        public const int RefreshRecord = (int)YodaViewEditObserverAction.RefreshRecord;
        public const int GetCurrent = (int)YodaViewEditObserverAction.GetCurrent;
        public const int VerifyDataSource = (int)YodaViewEditObserverAction.VerifyIfDataSourceIsEmpty;
        public const int SetSearchText = (int)YodaViewEditObserverAction.SetSearchText;
        public const int RefreshBrowser = (int)YodaViewEditObserverAction.RefreshBrowser;
        /// <summary>The data source moved to another row.</summary>
        public const int PositionChanged = (int)YodaDataSourceObserverAction.PositionChanged;
    }
}
