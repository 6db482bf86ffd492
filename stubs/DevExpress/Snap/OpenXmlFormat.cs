// Stand-in for DevExpress (not served): writes the plain document model as a simple .docx
// (paragraphs with alignment, runs with font, size, bold and colour, page breaks, simple fields,
// tables with cell widths, shading, side borders and vertical alignment) and reads such a file back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Snap
{
    internal static class OpenXmlFormat
    {
        private static readonly XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public static void Write(Document document, Stream stream)
        {
            var body = new XElement(w + "body");
            XElement table = null, row = null, cell = null;
            var chars = document.Chars;
            for (int i = 0, end; i < chars.Count; i = end + 1)
            {
                end = chars.FindIndex(i, c => c.C == '\n');
                var paragraph = WriteParagraph(chars.GetRange(i, end + 1 - i));
                var at = chars[end].Cell;
                if (at == null) { body.Add(paragraph); table = row = cell = null; continue; }
                if (table == null || (Table)table.Annotation(typeof(Table)) != at.Row.Table)
                {
                    body.Add(table = new XElement(w + "tbl", new XElement(w + "tblPr",
                        new XElement(w + "tblW", Val("w", at.Row.Table.PreferredWidth), Val("type", "pct")),
                        new XElement(w + "tblBorders", new[] { "top", "left", "bottom", "right", "insideH", "insideV" }.Select(s => new XElement(w + s, Val("val", "single"), Val("sz", 4))))),
                        new XElement(w + "tblGrid", at.Row.Table.FirstRow.CellList.Select(c => new XElement(w + "gridCol", Val("w", Math.Round(c.PreferredWidth * 9638 / 5000)))))));
                    table.AddAnnotation(at.Row.Table);
                }
                if (row == null || (TableRow)row.Annotation(typeof(TableRow)) != at.Row)
                {
                    table.Add(row = new XElement(w + "tr"));
                    row.AddAnnotation(at.Row);
                }
                if (cell == null || (TableCell)cell.Annotation(typeof(TableCell)) != at)
                {
                    row.Add(cell = new XElement(w + "tc", new XElement(w + "tcPr",
                        new XElement(w + "tcW", Val("w", Math.Round(at.PreferredWidth)), Val("type", "pct")),
                        new XElement(w + "tcBorders", Border("left", at.Borders.Left), Border("right", at.Borders.Right)),
                        at.BackgroundColor.IsEmpty ? null : new XElement(w + "shd", Val("val", "clear"), Val("fill", Hex(at.BackgroundColor))),
                        new XElement(w + "vAlign", Val("val", at.VerticalAlignment == TableCellVerticalAlignment.Center ? "center" : "top")))));
                    cell.AddAnnotation(at);
                }
                cell.Add(paragraph);
            }
            // Every file gets a fixed A4 page size and no margins or other section settings,
            // whereas DevExpress writes each section's own page setup.
            body.Add(new XElement(w + "sectPr", new XElement(w + "pgSz", Val("w", 11906), Val("h", 16838))));
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                // Only the content-types, relationships and document parts are written; DevExpress
                // also writes a styles part, among others.
                Part(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Part(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                Part(zip, "word/document.xml", new XDocument(new XElement(w + "document", new XAttribute(XNamespace.Xmlns + "w", w), body)).ToString(SaveOptions.DisableFormatting));
            }
        }

        public static void Read(Document document, Stream stream)
        {
            XElement body;
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read, true))
            using (var part = zip.GetEntry("word/document.xml").Open())
                body = XDocument.Load(part).Root.Element(w + "body");
            var chars = new List<DocChar>();
            foreach (var e in body.Elements())
            {
                // Only body-level paragraphs and tables are read, and other body elements such as
                // content controls are skipped; DevExpress imports them.
                if (e.Name == w + "p") ReadParagraph(document, e, null, chars);
                if (e.Name != w + "tbl") continue;
                var table = new Table(document);
                // The width is taken as a percentage whatever its type attribute says; DevExpress
                // reads the type as well.
                table.PreferredWidth = Number(e.Element(w + "tblPr")?.Element(w + "tblW"), "w") ?? table.PreferredWidth;
                foreach (var tr in e.Elements(w + "tr"))
                {
                    var row = new TableRow(table);
                    table.RowList.Add(row);
                    foreach (var tc in tr.Elements(w + "tc"))
                    {
                        var cell = new TableCell(row);
                        row.CellList.Add(cell);
                        var pr = tc.Element(w + "tcPr");
                        cell.PreferredWidth = Number(pr?.Element(w + "tcW"), "w") ?? 0;
                        string fill = Attr(pr?.Element(w + "shd"), "fill");
                        if (fill != null && fill != "auto") cell.BackgroundColor = Color.FromArgb(int.Parse("FF" + fill, NumberStyles.HexNumber));
                        // Any border value but nil is read as a single line, so none, double and
                        // other styles all become single; DevExpress keeps the style.
                        cell.Borders.Left.LineStyle = Attr(pr?.Element(w + "tcBorders")?.Element(w + "left"), "val") == "nil" ? TableBorderLineStyle.Nil : TableBorderLineStyle.Single;
                        cell.Borders.Right.LineStyle = Attr(pr?.Element(w + "tcBorders")?.Element(w + "right"), "val") == "nil" ? TableBorderLineStyle.Nil : TableBorderLineStyle.Single;
                        cell.VerticalAlignment = Attr(pr?.Element(w + "vAlign"), "val") == "center" ? TableCellVerticalAlignment.Center : TableCellVerticalAlignment.Top;
                        foreach (var p in tc.Elements(w + "p")) ReadParagraph(document, p, cell, chars);
                    }
                }
            }
            if (chars.Count == 0 || chars.Last().Cell != null) chars.Add(new DocChar('\n'));
            document.Reset(chars);
        }

        private static XElement WriteParagraph(List<DocChar> chars)
        {
            var mark = chars.Last();
            var p = new XElement(w + "p", new XElement(w + "pPr", new XElement(w + "jc", Val("val", mark.Alignment.ToString().ToLowerInvariant()))));
            XElement text = null;
            DocChar previous = null;
            foreach (var c in chars.Take(chars.Count - 1))
            {
                if (c.Field != null)
                    p.Add(new XElement(w + "fldSimple", Val("instr", c.Field.Code), Run(c, new XElement(w + "t", Space(), c.Field.Result))));
                else if (c.C == '\f' || c.C == '\t')
                    p.Add(Run(c, c.C == '\t' ? new XElement(w + "tab") : new XElement(w + "br", Val("type", "page"))));
                else if (text != null && previous.Field == null && previous.C != '\f' && previous.C != '\t' && SameFormat(previous, c))
                    text.Value += c.C;
                else
                    p.Add(Run(c, text = new XElement(w + "t", Space(), c.C.ToString())));
                previous = c;
            }
            return p;
        }

        private static void ReadParagraph(Document document, XElement p, TableCell cell, List<DocChar> chars)
        {
            foreach (var e in p.Elements())
            {
                if (e.Name == w + "fldSimple")
                {
                    // Only simple fields are read as fields: a complex field's fldChar and
                    // instrText run parts produce no text and leave just its result runs, whereas
                    // DevExpress imports both kinds.
                    var c = Format(new DocChar('\uFFFC') { Cell = cell }, e.Element(w + "r"));
                    c.Field = new Field(document, Attr(e, "instr")) { Result = string.Concat(e.Descendants(w + "t").Select(t => t.Value)) };
                    chars.Add(c);
                }
                else if (e.Name == w + "r")
                    foreach (var x in e.Elements())
                    {
                        // Every br is read as a page break, a plain line break included, and other
                        // run content such as drawings is dropped; DevExpress keeps line breaks
                        // and images.
                        string text = x.Name == w + "t" ? x.Value : x.Name == w + "tab" ? "\t" : x.Name == w + "br" ? "\f" : "";
                        chars.AddRange(text.Select(ch => Format(new DocChar(ch) { Cell = cell }, e)));
                    }
            }
            string jc = Attr(p.Element(w + "pPr")?.Element(w + "jc"), "val");
            chars.Add(new DocChar('\n') { Cell = cell, Alignment = jc == "center" ? ParagraphAlignment.Center : jc == "right" || jc == "end" ? ParagraphAlignment.Right : ParagraphAlignment.Left });
        }

        private static XElement Run(DocChar c, XElement content)
        {
            return new XElement(w + "r", new XElement(w + "rPr",
                c.FontName == null ? null : new XElement(w + "rFonts", Val("ascii", c.FontName), Val("hAnsi", c.FontName)),
                c.Bold ? new XElement(w + "b") : null,
                c.ForeColor == null ? null : new XElement(w + "color", Val("val", Hex(c.ForeColor.Value))),
                c.FontSize == null ? null : new XElement(w + "sz", Val("val", Math.Round(c.FontSize.Value * 2)))), content);
        }

        private static DocChar Format(DocChar c, XElement run)
        {
            var pr = run?.Element(w + "rPr");
            c.FontName = Attr(pr?.Element(w + "rFonts"), "ascii");
            var b = pr?.Element(w + "b");
            c.Bold = b != null && Attr(b, "val") != "0" && Attr(b, "val") != "false";
            string color = Attr(pr?.Element(w + "color"), "val");
            if (color != null && color != "auto") c.ForeColor = Color.FromArgb(int.Parse("FF" + color, NumberStyles.HexNumber));
            c.FontSize = Number(pr?.Element(w + "sz"), "val") / 2;
            return c;
        }

        private static bool SameFormat(DocChar a, DocChar b)
        {
            return a.FontName == b.FontName && a.FontSize == b.FontSize && a.Bold == b.Bold && a.ForeColor == b.ForeColor;
        }

        private static XElement Border(string side, TableCellBorder border)
        {
            return new XElement(w + side, Val("val", border.LineStyle == TableBorderLineStyle.Nil ? "nil" : "single"), Val("sz", 4));
        }

        private static XAttribute Val(string name, object value) => new XAttribute(w + name, Convert.ToString(value, CultureInfo.InvariantCulture));

        private static XAttribute Space() => new XAttribute(XNamespace.Xml + "space", "preserve");

        private static string Attr(XElement e, string name) => (string)e?.Attribute(w + name);

        private static float? Number(XElement e, string name)
        {
            float value;
            return float.TryParse(Attr(e, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (float?)null;
        }

        private static string Hex(Color color) => (color.ToArgb() & 0xFFFFFF).ToString("X6");

        private static void Part(ZipArchive zip, string name, string xml)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
        }
    }
}
