/*
 * Display attribute that also names a related property; AllowMultiple lets one property carry
 * several, each with its own caption.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class YodaViewForeignKeyDisplayAttribute : YodaViewDisplayAttribute
	{
		public string PropertyName { get; set; }
		public YodaViewForeignKeyDisplayAttribute(string a_text, string a_propertyName) : base(a_text)
		{
			PropertyName = a_propertyName;
		}
	}
}
