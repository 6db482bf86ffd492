namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Observer codes of the edit view's managers (current record, details), under the names they
    /// use; the numbers are those of YodaViewEditObserverAction.
    /// </summary>
    public static class ManagerEvents
    {
        /// <summary>The save button was pressed: save the record (the request manager saves on EditValueChanged).</summary>
        public const int AFTERSAVE = (int)YodaViewEditObserverAction.EditValueChanged;
        public const int FORCEPARSERTO = (int)YodaViewEditObserverAction.ParserTo;
        public const int FORCEGETSTATE = (int)YodaViewEditObserverAction.GetState;
        /// <summary>Carries the edited copy of the record.</summary>
        public const int GETSTATE = (int)YodaViewEditObserverAction.SendCurrentState;
        /// <summary>Carries the record as loaded or last saved.</summary>
        public const int SETSTATE = (int)YodaViewEditObserverAction.SendOldState;
        public const int CHANGEDCURRENT = (int)YodaViewEditObserverAction.ChangedCurrent;
        public const int SEARCHING = (int)YodaViewEditObserverAction.Searching;
        public const int EMPTY = (int)YodaViewEditObserverAction.Empty;
        public const int REFRESHDETAILS = (int)YodaViewEditObserverAction.RefreshDetails;
        public const int AFTERREGISTEREVENTS = (int)YodaViewEditObserverAction.RegisterEvents;
        public const int BEFOREUNREGISTEREVENTS = (int)YodaViewEditObserverAction.UnregisterEvents;
        public const int UPDATELOOKUP = (int)YodaViewEditObserverAction.UpdateLookup;
    }
}
