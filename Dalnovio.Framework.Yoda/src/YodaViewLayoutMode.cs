/*
 * Two layout targets numbered implicitly, so Web is 0 and Desktop is 1.
 */
namespace Dalnovio.Framework.Yoda {
    public enum YodaViewLayoutMode : int {
        Web,
        Desktop
    }
}
