/*
 * Callback signature with no parameters and no return value, run only for its effects.
 */
using Dalnovio.API;
namespace Dalnovio.Framework.Yoda {
    public delegate void YodaViewTopMessageAction();
}
