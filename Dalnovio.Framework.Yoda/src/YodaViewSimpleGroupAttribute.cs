/*
 * Property attribute holding a single property name exactly as the constructor receives it; it has
 * no other state or logic.
 */
using LinqKit;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using System;

namespace Dalnovio.Framework.Yoda
{
    [AttributeUsage(AttributeTargets.Property)]
    public class YodaViewSimpleGroupAttribute : Attribute
    {
        public string PropertyName { get; set; }
        public YodaViewSimpleGroupAttribute(string a_propertyName)
        {
            PropertyName = a_propertyName;
        }
    }
}
