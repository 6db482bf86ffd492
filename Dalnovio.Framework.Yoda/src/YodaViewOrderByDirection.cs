/*
 * Two sort directions; Asc, being 0, is the value of any unset field.
 */
namespace Dalnovio.Framework.Yoda {
    public enum YodaViewOrderByDirection : int {
        Asc = 0,
        Desc = 1
    }
}
