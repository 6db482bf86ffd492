namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Persistence action pending for an entity.
    /// </summary>
    public enum YodaEntityState
    {
        /// <summary>
        /// Estado sem ação, apenas para leitura.
        /// </summary>
        None,
        Insert,
        Update,
        Delete
    }
}
