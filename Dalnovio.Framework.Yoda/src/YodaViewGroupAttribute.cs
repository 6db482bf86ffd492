/*
 * Property attribute holding a field name, which is empty when the constructor is called without
 * an argument.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    [AttributeUsage(AttributeTargets.Property)]
    public class YodaViewGroupAttribute : Attribute
    {
        public string FieldName { get; set; }
        public YodaViewGroupAttribute(string a_fieldName = "")
        {
            FieldName = a_fieldName;
        }
    }
}
