/*
 * Property attribute storing one property name exactly as the constructor receives it. Because
 * AllowMultiple is true, a single property can carry several instances, each naming another
 * property.
 */
using System;
using LinqKit;
using System.Linq.Expressions;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;

namespace Dalnovio.Framework.Yoda
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class YodaViewForeignKeyRetriveAttribute : Attribute
    {
        public string PropertyName { get; set; }
        public YodaViewForeignKeyRetriveAttribute(string a_propertyName)
        {
            PropertyName = a_propertyName;
        }
    }
}
