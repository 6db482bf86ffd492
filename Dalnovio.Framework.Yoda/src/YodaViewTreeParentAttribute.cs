/*
 * Property attribute storing one property name passed to the constructor, with no other state or
 * logic.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    [AttributeUsage(AttributeTargets.Property)]
    public class YodaViewTreeParentAttribute : Attribute
    {
        public string Property { get; set; }
        public YodaViewTreeParentAttribute(string a_property)
        {
            Property = a_property;
        }
    }
}
