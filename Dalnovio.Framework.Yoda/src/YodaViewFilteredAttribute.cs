/*
 * Property attribute holding a display text, which is empty when the constructor gets no argument.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
	[AttributeUsage(AttributeTargets.Property)]
    public class YodaViewFilteredAttribute : Attribute
    {
        public string DisplayText { get; set; }
        public YodaViewFilteredAttribute(string a_diplayText = "") { DisplayText = a_diplayText; }
    }
}
