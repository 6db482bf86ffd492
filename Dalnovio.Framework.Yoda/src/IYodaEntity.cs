namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// The entity handed to selection and decoration callbacks (Action&lt;IYodaEntity&gt;); the
    /// callers cast it to their own entity type. Implemented by YodaEntity.
    /// </summary>
    public interface IYodaEntity
    {
    }
}
