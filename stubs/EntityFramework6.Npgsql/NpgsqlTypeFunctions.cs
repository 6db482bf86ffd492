// Stand-in for the EF6 provider for Npgsql (EntityFramework6.Npgsql is not served): PostgreSQL's
// ILIKE, to_char, btrim and rtrim as methods (the Yoda search builds query expressions from
// them). Here they compute what PostgreSQL computes, for values in memory.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Npgsql
{
    public static class NpgsqlTypeFunctions
    {
        /// <summary>Case-insensitive LIKE: % any run of characters, _ any one character.</summary>
        public static bool ILike(string matchExpression, string pattern)
        {
            if (matchExpression == null || pattern == null) return false;
            var regex = new StringBuilder("^");
            foreach (char c in pattern) regex.Append(c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()));
            return Regex.IsMatch(matchExpression, regex.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>to_char of a timestamp: dd, mm, yyyy, yy, hh24, hh, mi, ss in the format.</summary>
        public static string ToChar(DateTime? value, string format)
        {
            if (value == null || format == null) return null;
            var d = value.Value;
            var text = Regex.Replace(format, "yyyy|yy|hh24|hh|mi|ss|dd|mm", m =>
            {
                switch (m.Value)
                {
                    case "yyyy": return d.ToString("yyyy", CultureInfo.InvariantCulture);
                    case "yy": return d.ToString("yy", CultureInfo.InvariantCulture);
                    case "hh24": return d.ToString("HH", CultureInfo.InvariantCulture);
                    case "hh": return d.ToString("hh", CultureInfo.InvariantCulture);
                    case "mi": return d.ToString("mm", CultureInfo.InvariantCulture);
                    case "ss": return d.ToString("ss", CultureInfo.InvariantCulture);
                    case "dd": return d.ToString("dd", CultureInfo.InvariantCulture);
                    default: return d.ToString("MM", CultureInfo.InvariantCulture);
                }
            }, RegexOptions.IgnoreCase);
            return text;
        }

        public static string ToChar(int? value, string format) => value == null ? null : ToChar((decimal?)value.Value, format);

        /// <summary>to_char of a number with a 9-digit pattern: a leading sign place, the digits
        /// right-aligned in the 9s before the point, the fraction rounded to the 9s after it.</summary>
        public static string ToChar(decimal? value, string format)
        {
            if (value == null || format == null) return null;
            int point = format.IndexOf('.');
            int whole = (point < 0 ? format : format.Substring(0, point)).Length;
            int fraction = point < 0 ? 0 : format.Length - point - 1;
            var n = Math.Round(Math.Abs(value.Value), fraction, MidpointRounding.AwayFromZero);
            var digits = n.ToString("F" + fraction, CultureInfo.InvariantCulture);
            int wholeDigits = digits.IndexOf('.') < 0 ? digits.Length : digits.IndexOf('.');
            if (wholeDigits > whole) return new string('#', format.Length + 1);
            return (value.Value < 0 ? "-" : " ").PadLeft(whole - wholeDigits + 1) + digits;
        }

        public static string Trim(string value) => value?.Trim(' ');

        public static string Rtrim(string value, string characters) => value?.TrimEnd((characters ?? " ").ToCharArray());
    }
}
