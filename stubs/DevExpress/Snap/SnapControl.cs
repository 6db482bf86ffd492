// Stand-in for DevExpress (not served): the Snap editor is a renderer. Here a multi-line TextBox
// shows the document's text (fields by their results), passes the user's typing into the
// document, saves it as a simple .docx and exports it as a simple .pdf.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Snap.Core.API;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Snap
{
    public class SnapControl : TextBox
    {
        private int[] map = { 0 };   // shown character -> document character
        private string shown = "";
        private bool showing;

        public SnapControl()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            AcceptsTab = true;
            Document = new SnapDocument();
            Document.Changed += (s, e) => { if (!showing && IsHandleCreated) ShowDocument(); };
        }

        public SnapDocument Document { get; }

        public void CreateNewDocument() { Document.Reset(new List<DocChar> { new DocChar('\n') }); }

        public void LoadDocument(Stream stream, DocumentFormat documentFormat) { OpenXmlFormat.Read(Document, stream); }

        public void SaveDocument(Stream stream, DocumentFormat documentFormat) { OpenXmlFormat.Write(Document, stream); }

        public void ExportToPdf(string fileName)
        {
            using (var file = File.Create(fileName)) PdfExport.Write(Document, file);
        }

        public new void ScrollToCaret()
        {
            if (!IsHandleCreated) return;
            int caret = Document.CaretPosition.ToInt(), i = Array.FindIndex(map, m => m >= caret);
            Select(i < 0 ? shown.Length : i, 0);
            base.ScrollToCaret();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ShowDocument();
        }

        // The user's typing reaches the document as one replacement of the part that changed.
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (showing) return;
            string now = Text.Replace("\r\n", "\n");
            int a = 0, b = 0;
            while (a < now.Length && a < shown.Length && now[a] == shown[a]) a++;
            while (b < now.Length - a && b < shown.Length - a && now[now.Length - 1 - b] == shown[shown.Length - 1 - b]) b++;
            int from = map[a], to = map[shown.Length - b];
            showing = true;
            Document.Delete(from, to - from);
            Document.InsertText(Document.CreatePosition(from), now.Substring(a, now.Length - a - b));
            shown = Build();
            showing = false;
        }

        private string Build()
        {
            var text = new StringBuilder();
            var shownMap = new List<int>();
            var chars = Document.Chars;
            for (int i = 0; i < chars.Count - 1; i++)
                foreach (char c in chars[i].Field != null ? chars[i].Field.Result : CellEnd(chars[i], chars[i + 1]) ? "\t" : chars[i].C.ToString())
                {
                    text.Append(c);
                    shownMap.Add(i);
                }
            shownMap.Add(chars.Count - 1);
            map = shownMap.ToArray();
            return text.ToString();
        }

        // Cells of a row are shown on one line, a tab apart.
        private static bool CellEnd(DocChar c, DocChar next)
        {
            return c.C == '\n' && c.Cell != null && next.Cell != c.Cell && c.Cell != c.Cell.Row.CellList[c.Cell.Row.CellList.Count - 1];
        }

        private void ShowDocument()
        {
            showing = true;
            shown = Build();
            Text = shown.Replace("\n", "\r\n");
            showing = false;
        }
    }
}
