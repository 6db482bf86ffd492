// Stand-in for DevExpress (not served): the RichEdit document is a renderer's model; here it is a
// plain list of characters (text, paragraph marks, page breaks, fields, table cells) that the
// document API edits and that the .docx and .pdf writers read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class Document
    {
        // The last character is the document's final paragraph mark: nothing is inserted after it.
        internal readonly List<DocChar> Chars = new List<DocChar> { new DocChar('\n') };
        private readonly List<WeakReference> positions = new List<WeakReference>();
        private int updateLevel;

        internal event EventHandler Changed;

        public Document()
        {
            Fields = new FieldCollection(this);
            Tables = new TableCollection(this);
            ParagraphStyles = new ParagraphStyleCollection();
            CaretPosition = CreatePosition(0);
        }

        public FieldCollection Fields { get; }

        public TableCollection Tables { get; }

        public ParagraphStyleCollection ParagraphStyles { get; }

        public ParagraphCollection Paragraphs => new ParagraphCollection(this);

        public DocumentPosition CaretPosition { get; set; }

        public bool IsEmpty => Chars.Count == 1;

        public DocumentRange Range => NewRange(0, Chars.Count - 1);

        public DocumentPosition CreatePosition(int start)
        {
            var position = new DocumentPosition(Math.Max(0, Math.Min(start, Chars.Count - 1)));
            positions.Add(new WeakReference(position));
            return position;
        }

        internal DocumentRange NewRange(int start, int end) => new DocumentRange(CreatePosition(start), CreatePosition(end));

        public void BeginUpdate() { updateLevel++; }

        public void EndUpdate() { updateLevel--; OnChanged(); }

        internal void OnChanged()
        {
            if (updateLevel == 0) Changed?.Invoke(this, EventArgs.Empty);
        }

        public DocumentRange AppendText(string text) => InsertText(Range.End, text);

        public DocumentRange AppendRtfText(string rtfText, InsertOptions insertOptions) => InsertText(Range.End, RtfText.ToPlainText(rtfText));

        public DocumentRange InsertHtmlText(DocumentPosition pos, string htmlText) => InsertText(pos, HtmlText.ToPlainText(htmlText));

        /// <summary>
        /// New characters take the formatting of the character before them (of the mark they stand
        /// before, at a paragraph start), the table cell they land in, and the properties of the
        /// paragraph they split.
        /// </summary>
        public DocumentRange InsertText(DocumentPosition pos, string text)
        {
            int at = Math.Min(pos.Pos, Chars.Count - 1);
            DocChar next = Chars[at], format = at > 0 && Chars[at - 1].C != '\n' ? Chars[at - 1] : next;
            DocChar mark = Chars.Skip(at).First(c => c.C == '\n');
            var chars = Normalize(text).Select(c =>
            {
                var d = new DocChar(c) { Cell = next.Cell };
                d.CopyFormat(format);
                if (c == '\n') d.CopyParagraph(mark);
                return d;
            }).ToList();
            Insert(at, chars);
            return NewRange(at, at + chars.Count);
        }

        public void InsertSection(DocumentPosition pos) { InsertText(pos, "\f"); }

        public DocumentRange[] FindAll(string textToFind, SearchOptions options)
        {
            string all = Text.Substring(0, Chars.Count - 1), what = Normalize(textToFind);
            var found = new List<DocumentRange>();
            for (int i = what.Length == 0 ? -1 : all.IndexOf(what, StringComparison.Ordinal); i >= 0; i = all.IndexOf(what, i + what.Length, StringComparison.Ordinal))
                found.Add(NewRange(i, i + what.Length));
            return found.ToArray();
        }

        public int ReplaceAll(string textToFind, string replaceWith, SearchOptions options)
        {
            var found = FindAll(textToFind, options);
            foreach (var range in found.Reverse())
            {
                int start = range.Start.Pos, end = range.End.Pos;
                InsertText(range.End, replaceWith);
                Delete(start, end - start);
            }
            return found.Length;
        }

        public CharacterProperties BeginUpdateCharacters(DocumentRange range) => new CharacterProperties(this, range);

        public void EndUpdateCharacters(CharacterProperties properties) { OnChanged(); }

        public ParagraphProperties BeginUpdateParagraphs(DocumentRange range) => new ParagraphProperties(this, range);

        public void EndUpdateParagraphs(ParagraphProperties properties) { OnChanged(); }

        internal string Text => new string(Chars.Select(c => c.C).ToArray());

        internal static string Normalize(string text) => (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n');

        internal void Insert(int at, IList<DocChar> chars)
        {
            Chars.InsertRange(at, chars);
            Shift(at, chars.Count);
            OnChanged();
        }

        internal void Delete(int at, int count)
        {
            Chars.RemoveRange(at, count);
            Shift(at, -count);
            OnChanged();
        }

        /// <summary>Replaces the whole content (a loaded or a new document); the caret goes to the start.</summary>
        internal void Reset(List<DocChar> chars)
        {
            Chars.Clear();
            Chars.AddRange(chars);
            positions.Clear();
            CaretPosition = CreatePosition(0);
            OnChanged();
        }

        // Positions at or after an insertion move on with it; positions inside a deleted stretch go
        // to its start.
        private void Shift(int at, int delta)
        {
            positions.RemoveAll(w => !w.IsAlive);
            foreach (var weak in positions)
            {
                var position = weak.Target as DocumentPosition;
                if (position != null && (delta > 0 ? position.Pos >= at : position.Pos > at))
                    position.Pos = Math.Max(at, position.Pos + delta);
            }
        }

        /// <summary>From the first character of one cell to the end mark of another, mark included.</summary>
        internal DocumentRange CellsRange(TableCell first, TableCell last)
        {
            return NewRange(Chars.FindIndex(c => c.Cell == first), Chars.FindLastIndex(c => c.Cell == last) + 1);
        }

        internal void ForEachChar(DocumentRange range, Action<DocChar> action)
        {
            for (int i = range.Start.Pos; i < Math.Max(range.End.Pos, range.Start.Pos + 1) && i < Chars.Count; i++)
                action(Chars[i]);
            OnChanged();
        }
    }
}
