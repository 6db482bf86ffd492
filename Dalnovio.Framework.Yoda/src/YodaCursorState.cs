/*
 * Names two cursor states, Locked and Released, as plain values.
 */
namespace Dalnovio.Framework.Yoda
{
    public enum YodaCursorState
    {
        Locked,
        Released
    }
}
