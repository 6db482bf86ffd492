// Stand-in for DevExpress (not served): the text of rich text (RTF) inserted into the document;
// \par and \line end lines, \tab, \'hh and \uN give their characters, and the font, colour and
// style tables and other destinations give none. Text that is not RTF goes in as it is.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.XtraRichEdit.API.Native
{
    internal static class RtfText
    {
        private static readonly Regex control = new Regex(@"\G(?:([a-z]+)(-?\d+)? ?|'([0-9a-fA-F]{2})|(.))", RegexOptions.Singleline);
        private static readonly string[] destinations = { "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable" };

        internal static string ToPlainText(string rtf)
        {
            if (rtf == null || !rtf.TrimStart().StartsWith("{\\rtf")) return rtf;
            var text = new StringBuilder();
            var groups = new Stack<bool>();
            bool skip = false;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') groups.Push(skip);
                else if (c == '}') skip = groups.Count > 0 && groups.Pop();
                else if (c != '\\') { if (!skip && c != '\r' && c != '\n') text.Append(c); }
                else
                {
                    var m = control.Match(rtf, i + 1);
                    i += m.Length;
                    string word = m.Groups[1].Value, symbol = m.Groups[4].Value;
                    if (symbol == "*" || destinations.Contains(word)) skip = true;
                    if (skip) continue;
                    if (m.Groups[3].Success) text.Append((char)Convert.ToInt32(m.Groups[3].Value, 16));
                    else if (symbol == "~") text.Append('\u00A0');
                    else if (symbol.Length == 1 && "\\{}".Contains(symbol)) text.Append(symbol);
                    else if (word == "par" || word == "line") text.Append('\n');
                    else if (word == "tab") text.Append('\t');
                    else if (word == "u")
                    {
                        text.Append((char)(int.Parse(m.Groups[2].Value) & 0xFFFF));
                        if (i + 1 < rtf.Length && rtf[i + 1] != '\\' && rtf[i + 1] != '{' && rtf[i + 1] != '}') i++;
                    }
                }
            }
            return text.ToString();
        }
    }
}
