/*
 * Property attribute describing how a value is shown: caption text, data type, display format and
 * minimum width. The constructor sets Text, DataType to Text and an empty format; named arguments
 * are applied after the constructor and can override them.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
	[AttributeUsage(AttributeTargets.Property)]
	public class YodaViewDisplayAttribute : Attribute
	{
		public string Text { get; set; }
		public YodaDataType DataType { get; set; }
		public string DisplayFormat { get; set; }
		public int MinWidth { get; set; }

		public YodaViewDisplayAttribute(string a_text)
		{
			DisplayFormat = string.Empty;
			DataType = YodaDataType.Text;
			Text = a_text;

			if (DataType == YodaDataType.Date)
			{
				DisplayFormat = "DD/MM/YYYY";
			}
			if (DataType == YodaDataType.DateTime)
			{
				DisplayFormat = "DD/MM/YYYY hh:mi:ss";
			}
		}
	}
}
