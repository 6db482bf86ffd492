/*
 * Callback with no parameters that returns its value typed only as object.
 */
namespace Dalnovio.Framework.Yoda {
    public delegate object YodaViewGetCurrentValue();
}
