/*
 * Delegate type that takes no arguments and returns nothing.
 */
namespace Dalnovio.Framework.Yoda
{
    public delegate void UpdateUIAction();
}
