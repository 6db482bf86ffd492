/*
 * Two view states numbered implicitly, so Child is 0, the default, and Modal 1.
 */
namespace Dalnovio.Framework.Yoda {
    public enum YodaViewState : int {
        Child,
        Modal
    }
}
