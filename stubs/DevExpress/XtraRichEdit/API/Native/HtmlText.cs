// Stand-in for DevExpress (not served): the text of HTML inserted into the document; <br> and the
// end of a paragraph or list item end lines, and list items are numbered or bulleted by their
// type (1, a, A, i, I; other types get a bullet).
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.XtraRichEdit.API.Native
{
    internal static class HtmlText
    {
        internal static string ToPlainText(string html)
        {
            var text = new StringBuilder();
            int number = 0;
            foreach (Match m in Regex.Matches(html ?? "", "<[^>]*>|[^<]+"))
            {
                string tag = Regex.Match(m.Value, @"^</?(\w+)").Groups[1].Value.ToLowerInvariant();
                bool closing = m.Value.StartsWith("</");
                if (!m.Value.StartsWith("<")) text.Append(WebUtility.HtmlDecode(m.Value));
                else if (tag == "br" || closing && (tag == "p" || tag == "li")) text.Append('\n');
                else if (tag == "ol" || tag == "ul") number = 0;
                else if (tag == "li")
                {
                    if (text.Length > 0 && text[text.Length - 1] != '\n') text.Append('\n');
                    text.Append(Label(Regex.Match(m.Value, "type=\"(\\w+)\"").Groups[1].Value, ++number));
                }
            }
            return text.ToString();
        }

        private static string Label(string type, int number)
        {
            switch (type)
            {
                case "1": return number + ". ";
                case "a": return (char)('a' + (number - 1) % 26) + ". ";
                case "A": return (char)('A' + (number - 1) % 26) + ". ";
                case "i": return Roman(number).ToLowerInvariant() + ". ";
                case "I": return Roman(number) + ". ";
                default: return "\u2022 ";
            }
        }

        private static string Roman(int number)
        {
            var roman = new StringBuilder();
            int[] values = { 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] digits = { "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            for (int i = 0; i < values.Length; i++)
                for (; number >= values[i]; number -= values[i]) roman.Append(digits[i]);
            return roman.ToString();
        }
    }
}
