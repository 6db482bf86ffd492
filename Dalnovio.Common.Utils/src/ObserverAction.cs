/*
 * Declares a callback delegate that takes only the sender, as object, and returns nothing.
 */
namespace Dalnovio.Common.Utils
{
    public delegate void ObserverAction(object a_sender);
}
