namespace Dalnovio.Framework.Yoda.Components
{
    /// <summary>
    /// Observer codes of the edit view's action manager (its buttons and the states it keeps);
    /// the numbers are those of YodaViewEditObserverAction.
    /// </summary>
    public enum EventType
    {
        OnNew = (int)YodaViewEditObserverAction.NewRecord,
        OnCurrent = (int)YodaViewEditObserverAction.ChangedCurrent,
        OnDelete = (int)YodaViewEditObserverAction.Deleting,
        /// <summary>The record as loaded or last saved, sent by the current record manager.</summary>
        OnSendState = (int)YodaViewEditObserverAction.SendOldState,
        OnEmpty = (int)YodaViewEditObserverAction.Empty,
        OnSearching = (int)YodaViewEditObserverAction.Searching
    }
}
