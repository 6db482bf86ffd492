/*
 * Supplies the fixed field name that binds the grid's HTML column.
 */
using System.Linq.Expressions;

namespace Dalnovio.Framework.Yoda
{
    public static class YodaUtilView
    {
        public static string FieldHTML()
        {
            return "FormatHTML";
        }
    }
}
