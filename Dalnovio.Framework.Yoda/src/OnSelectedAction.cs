/*
 * Delegate type that takes the sender object and returns nothing.
 */
namespace Dalnovio.Framework.Yoda
{
    public delegate void OnSelectedAction(object a_sender);
}
