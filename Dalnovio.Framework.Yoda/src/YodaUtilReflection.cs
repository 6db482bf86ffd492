/*
 * Walks a dotted property path one segment at a time, extending an expression tree and advancing
 * the PropertyInfo and current value together through ref parameters.
 */
using System.Linq;
using System.Reflection;
using System;
using System.Linq.Expressions;

namespace Dalnovio.Framework.Yoda
{
    public static class YodaUtilReflection
    {
        /// <summary>
        /// On entry a_value must hold an object of a_prop's type; e.g. for "Owner.Name" the first
        /// step resolves Owner, and the recursion then resolves Name on it.
        /// </summary>
        public static void GetProperty(ref Expression a_propertyExpression, string a_nextPropertyName, ref PropertyInfo a_prop, ref object a_value)
        {
            var PropertyName = a_nextPropertyName.Split('.').ElementAt(0);
            a_prop = a_prop.PropertyType.GetProperty(PropertyName);
            a_propertyExpression = MemberExpression.MakeMemberAccess(a_propertyExpression, a_prop);
            // A null intermediate value makes GetValue throw, and an unknown segment leaves a_prop
            // null so the member access throws.
            a_value = a_prop.GetValue(a_value);
            if (a_nextPropertyName.Contains("."))
            {
                // Removes the first segment and its dot, e.g. "Owner.Name" becomes "Name".
                var NewPropertyName = a_nextPropertyName.Remove(0, PropertyName.Length + 1);
                GetProperty(ref a_propertyExpression, NewPropertyName, ref a_prop, ref a_value);
            }
        }
    }
}
