// Stand-in for DevExpress (not served): an editor's input mask, and the work it does: which keys
// it takes, how a value is shown while editing and how the typed text turns back into a value.
//   Simple:   placeholders 0 (digit), 9 (optional digit), # (digit or sign), L / ? (letter),
//             A / a (letter or digit), C / & (any); \ escapes; > and < set upper/lower case;
//             every other character is a literal, inserted as the user types. With SaveLiteral
//             false the value holds only the typed characters.
//   RegEx:    the whole text must match the expression to become the value.
//   DateTime: EditMask is a date format ("dd/MM/yyyy HH:mm"); Numeric: a number format ("N2").
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        private MaskType maskType;
        private string editMask = "";
        private bool saveLiteral = true, useMaskAsDisplayFormat;

        public MaskType MaskType { get => maskType; set { maskType = value; OnChanged(); } }
        public string EditMask { get => editMask; set { editMask = value ?? ""; OnChanged(); } }
        public bool SaveLiteral { get => saveLiteral; set { saveLiteral = value; OnChanged(); } }
        public bool UseMaskAsDisplayFormat { get => useMaskAsDisplayFormat; set { useMaskAsDisplayFormat = value; OnChanged(); } }

        internal event EventHandler Changed;
        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        internal bool Active => maskType != MaskType.None && (editMask.Length > 0 || maskType == MaskType.DateTime || maskType == MaskType.Numeric);
        private string DateFormat => editMask.Length > 0 ? editMask : "d";
        private string NumberFormat => editMask.Length > 0 ? editMask : "N";

        /// <summary>The text the editor shows for a value while the mask is in force.</summary>
        internal string Format(object value)
        {
            if (value == null || value is DBNull) return "";
            switch (maskType)
            {
                case MaskType.Simple: return FormatSimple(Strip(value.ToString()));
                case MaskType.DateTime: case MaskType.DateTimeAdvancingCaret:
                    return value is DateTime d ? d.ToString(DateFormat, CultureInfo.CurrentCulture) : value is TimeSpan t ? DateTime.Today.Add(t).ToString(DateFormat, CultureInfo.CurrentCulture) : value.ToString();
                case MaskType.Numeric:
                    try { return value is IFormattable f && !(value is string) ? f.ToString(NumberFormat, CultureInfo.CurrentCulture) : value.ToString(); }
                    catch (FormatException) { return value.ToString(); }
                default: return value.ToString();
            }
        }

        /// <summary>Turns the typed text into a value; false when the text is not (yet) a valid entry.</summary>
        internal bool TryParse(string text, out object value)
        {
            value = null;
            text = text ?? "";
            switch (maskType)
            {
                case MaskType.Simple:
                    var raw = Strip(text);
                    value = raw.Length == 0 ? "" : saveLiteral ? FormatSimple(raw) : raw;
                    return true;
                case MaskType.RegEx: case MaskType.Regular:
                    value = text;
                    return text.Length == 0 || Regex.IsMatch(text, "^(?:" + editMask + ")$");
                case MaskType.DateTime: case MaskType.DateTimeAdvancingCaret:
                    if (text.Trim().Length == 0) return true;
                    if (DateTime.TryParseExact(text, DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out var d)
                        || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d)) { value = d; return true; }
                    return false;
                case MaskType.Numeric:
                    if (text.Trim().Length == 0) return true;
                    var digits = text.Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, "").Replace("%", "");
                    if (decimal.TryParse(digits, NumberStyles.Any, CultureInfo.CurrentCulture, out var n)) { value = n; return true; }
                    return false;
                default:
                    value = text;
                    return true;
            }
        }

        /// <summary>Whether a typed character may enter the text (the selection is replaced by it).</summary>
        internal bool AcceptChar(string text, int selectionStart, int selectionLength, char c)
        {
            if (char.IsControl(c)) return true;
            switch (maskType)
            {
                case MaskType.Simple:
                    var rest = text.Remove(Math.Min(selectionStart, text.Length), Math.Min(selectionLength, Math.Max(0, text.Length - selectionStart)));
                    var next = Placeholder(Strip(rest).Length);
                    return next != '\0' && Fits(next, c);
                case MaskType.Numeric:
                    var nf = CultureInfo.CurrentCulture.NumberFormat;
                    return char.IsDigit(c) || c == '-' || nf.NumberDecimalSeparator.IndexOf(c) >= 0 || nf.NumberGroupSeparator.IndexOf(c) >= 0;
                case MaskType.DateTime: case MaskType.DateTimeAdvancingCaret:
                    return char.IsDigit(c) || char.IsPunctuation(c) || char.IsWhiteSpace(c) || char.IsSymbol(c);
                default:
                    return true;
            }
        }

        // Simple masks: the n-th placeholder of the mask ('\0' past the end).
        private char Placeholder(int n)
        {
            for (int i = 0; i < editMask.Length; i++)
            {
                char m = editMask[i];
                if (m == '\\') { i++; continue; }
                if (IsPlaceholder(m) && n-- == 0) return m;
            }
            return '\0';
        }

        private static bool IsPlaceholder(char m) => "09#L?Aa&C".IndexOf(m) >= 0;

        private static bool Fits(char placeholder, char c)
        {
            switch (placeholder)
            {
                case '0': case '9': return char.IsDigit(c);
                case '#': return char.IsDigit(c) || c == '+' || c == '-';
                case 'L': case '?': return char.IsLetter(c);
                case 'A': case 'a': return char.IsLetterOrDigit(c);
                default: return true;
            }
        }

        // Simple masks: the typed characters of a text (the mask's literals left out).
        private string Strip(string text)
        {
            var sb = new StringBuilder();
            int count = 0;
            for (int i = 0; i < editMask.Length; i++) if (editMask[i] == '\\') i++; else if (IsPlaceholder(editMask[i])) count++;
            foreach (char c in text)
                if (char.IsLetterOrDigit(c) || (!IsLiteral(c) && !char.IsWhiteSpace(c))) sb.Append(c);
            return sb.Length > count ? sb.ToString(0, count) : sb.ToString();
        }

        private bool IsLiteral(char c)
        {
            for (int i = 0; i < editMask.Length; i++)
            {
                if (editMask[i] == '\\') { if (i + 1 < editMask.Length && editMask[++i] == c) return true; continue; }
                if (!IsPlaceholder(editMask[i]) && editMask[i] != '>' && editMask[i] != '<' && editMask[i] == c) return true;
            }
            return false;
        }

        // Simple masks: lays the typed characters into the mask, literals up to the last one typed.
        private string FormatSimple(string raw)
        {
            var sb = new StringBuilder();
            int r = 0, casing = 0;
            for (int i = 0; i < editMask.Length && r < raw.Length; i++)
            {
                char m = editMask[i];
                if (m == '>') { casing = 1; continue; }
                if (m == '<') { casing = -1; continue; }
                if (m == '|') { casing = 0; continue; }
                if (m == '\\' && i + 1 < editMask.Length) { sb.Append(editMask[++i]); continue; }
                if (!IsPlaceholder(m)) { sb.Append(m); continue; }
                while (r < raw.Length && !Fits(m, raw[r])) r++;
                if (r == raw.Length) break;
                char c = raw[r++];
                sb.Append(casing > 0 ? char.ToUpper(c) : casing < 0 ? char.ToLower(c) : c);
            }
            return sb.ToString();
        }
    }
}
