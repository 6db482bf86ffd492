/*
 * Two-value result with Valid as 0 and Invalid as 1.
 */
namespace Dalnovio.Framework.TableLayoutControl
{
    public enum TableLayoutControlValidate 
    {
        Valid = 0,
        Invalid = 1
    }
}
