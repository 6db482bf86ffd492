/*
 * Repeatable class attribute describing one named ordering. The first constructor fills Field with
 * a list of fields sharing one direction, plus a data type. The second fills Field_Multiple_Order
 * with one direction per field and leaves Field null. Default stays false unless a named argument
 * sets it.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class YodaViewOrderByAttribute : Attribute
	{
		public string Name { get; set; }
		public Tuple<string[], YodaViewOrderByDirection> Field { get; set; }
		public Tuple<string[], YodaViewOrderByDirection[]> Field_Multiple_Order { get; set; }
		public bool Default { get; set; }
        public YodaDataType DataType { get; set; }

        public YodaViewOrderByAttribute(string a_name, string[] a_field, YodaViewOrderByDirection a_orderByDirection = YodaViewOrderByDirection.Asc, YodaDataType a_datatype = YodaDataType.Text)
		{
			Name = a_name;
			Field = new Tuple<string[], YodaViewOrderByDirection>(a_field, a_orderByDirection);
			Default = false;
            DataType = a_datatype;
		}

		/// <summary>
		/// DataType is not assigned here, and Field stays null, so readers must check which of the
		/// two tuples is filled.
		/// </summary>
		public YodaViewOrderByAttribute(string a_name, string[] a_field, YodaViewOrderByDirection[] a_orderByDirection)
		{
			Name = a_name;
			Field_Multiple_Order = new Tuple<string[], YodaViewOrderByDirection[]>(a_field, a_orderByDirection);
			Default = false;
		}
	}
}
