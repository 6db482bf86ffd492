namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Edit view notices under the names the screens use: the current record changed, or the
    /// details must reload for it; the numbers are those of YodaViewEditObserverAction.
    /// </summary>
    public static class YodaViewAction
    {
        public const int OnCurrentChange = (int)YodaViewEditObserverAction.ChangedCurrent;
        public const int RefreshUI = (int)YodaViewEditObserverAction.RefreshDetails;
    }
}
