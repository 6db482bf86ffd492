// Stand-in for DevExpress (not served): a display format (format string + value kind) that turns
// an editor's or a cell's value into the text shown.
using System;
using System.Globalization;

namespace DevExpress.Utils
{
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";

        /// <summary>The value as text: "{0:N2}"-style or bare ("N2") format strings both work.</summary>
        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            if (string.IsNullOrEmpty(FormatString) || !(value is IFormattable f)) return Convert.ToString(value, CultureInfo.CurrentCulture);
            try
            {
                return FormatString.Contains("{") ? string.Format(CultureInfo.CurrentCulture, FormatString, value) : f.ToString(FormatString, CultureInfo.CurrentCulture);
            }
            catch (FormatException) { return Convert.ToString(value, CultureInfo.CurrentCulture); }
        }
    }
}
