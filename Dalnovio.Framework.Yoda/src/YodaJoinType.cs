/*
 * Names the two join kinds, Inner and Left, as plain values.
 */
namespace Dalnovio.Framework.Yoda
{
    public enum YodaJoinType
    {
        Inner,
        Left        
    }
}
