// Stand-in for DevExpress (not served): lays the plain document model out on A4 pages and writes a
// simple PDF: Helvetica and Helvetica-Bold (WinAnsi), wrapped lines with alignment, size and
// colour, page breaks, field results, and tables with column widths, shading and borders.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Snap
{
    internal class PdfExport
    {
        /// <summary>
        /// Pages are always A4 with a fixed 56-point margin, whatever page setup the document
        /// holds; the DevExpress export lays out each section's own page size and margins.
        /// </summary>
        private const float PageWidth = 595, PageHeight = 842, Margin = 56, Width = PageWidth - 2 * Margin, Pad = 3;

        // Helvetica's widths (thousandths of the size) of the characters ' ' to '~'.
        private static readonly int[] widths = ("278 278 355 556 556 889 667 191 333 333 389 584 278 333 278 278 556 556 556 556 556 556 556 556 556 556 "
            + "278 278 584 584 584 556 1015 667 667 722 722 667 611 778 722 278 500 667 556 833 722 778 667 778 722 667 611 722 667 944 667 667 611 "
            + "278 278 278 469 556 333 556 556 500 556 556 278 556 556 222 222 500 222 833 556 556 556 556 333 500 278 556 500 722 500 500 500 334 260 334 584")
            .Split(' ').Select(int.Parse).ToArray();

        private const string WinAnsiSource = "\u20AC\u2018\u2019\u201C\u201D\u2022\u2013\u2014", WinAnsiCodes = "\x80\x91\x92\x93\x94\x95\x96\x97";

        private readonly List<StringBuilder> pages = new List<StringBuilder>();
        private StringBuilder page;
        private float y;

        private class Piece
        {
            public string Text;
            public float Size, Width;
            public bool Bold;
            public Color Color;
        }

        private class Line
        {
            public readonly List<Piece> Pieces = new List<Piece>();
            public float Width, Height;
            public bool PageBreak;
        }

        public static void Write(Document document, Stream output)
        {
            var pdf = new PdfExport();
            pdf.NewPage();
            var chars = document.Chars;
            for (int i = 0, end; i < chars.Count; i = end)
            {
                var table = chars[i].Cell?.Row.Table;
                if (table != null)
                {
                    end = chars.FindIndex(i, c => c.Cell?.Row.Table != table);
                    if (end < 0) end = chars.Count;
                    pdf.DrawTable(table, chars.GetRange(i, end - i));
                }
                else
                {
                    end = chars.FindIndex(i, c => c.C == '\n') + 1;
                    pdf.DrawParagraph(chars.GetRange(i, end - i));
                }
            }
            pdf.Save(output);
        }

        private void NewPage()
        {
            pages.Add(page = new StringBuilder());
            y = PageHeight - Margin;
        }

        private void DrawParagraph(List<DocChar> chars)
        {
            foreach (var line in Wrap(chars, Width, 11))
            {
                if (line.PageBreak || y - line.Height < Margin) NewPage();
                y -= line.Height;
                DrawLine(line, Margin, Width, chars.Last().Alignment, y);
            }
        }

        private void DrawTable(Table table, List<DocChar> chars)
        {
            var first = table.FirstRow.CellList;
            float total = first.Sum(c => c.PreferredWidth);
            float[] columns = first.Select(c => total > 0 ? Width * c.PreferredWidth / total : Width / first.Count).ToArray();
            foreach (var row in table.RowList)
            {
                var cells = row.CellList.Select((cell, i) => Wrap(chars.Where(c => c.Cell == cell).ToList(), columns[Math.Min(i, columns.Length - 1)] - 2 * Pad, table.Style.FontSize ?? 11)).ToList();
                float height = cells.Max(lines => lines.Sum(l => l.Height)) + 2 * Pad;
                // A row is never split: it moves whole to a new page, and one taller than a page
                // runs past the bottom margin; DevExpress can break a row across pages.
                if (y - height < Margin) NewPage();
                float x = Margin;
                for (int i = 0; i < cells.Count; i++)
                {
                    var cell = row.CellList[i];
                    float width = columns[Math.Min(i, columns.Length - 1)], top = y - Pad;
                    if (!cell.BackgroundColor.IsEmpty) Append("{0} rg {1} {2} {3} {4} re f\n", Rgb(cell.BackgroundColor), x, y - height, width, height);
                    // Top and bottom edges are drawn for every cell, and only the left and right
                    // border styles are honoured, while DevExpress honours all four sides.
                    Append("0 G 0.5 w {0} {1} m {2} {1} l S {0} {3} m {2} {3} l S\n", x, y, x + width, y - height);
                    if (cell.Borders.Left.LineStyle != TableBorderLineStyle.Nil) Append("{0} {1} m {0} {2} l S\n", x, y, y - height);
                    if (cell.Borders.Right.LineStyle != TableBorderLineStyle.Nil) Append("{0} {1} m {0} {2} l S\n", x + width, y, y - height);
                    if (cell.VerticalAlignment == TableCellVerticalAlignment.Center) top -= (height - 2 * Pad - cells[i].Sum(l => l.Height)) / 2;
                    var mark = chars.Last(c => c.Cell == cell);
                    foreach (var line in cells[i])
                    {
                        top -= line.Height;
                        DrawLine(line, x + Pad, width - 2 * Pad, mark.Alignment, top);
                    }
                    x += width;
                }
                y -= height;
            }
        }

        /// <summary>Breaks a paragraph (its end mark last) into lines that fit the width.</summary>
        private static List<Line> Wrap(List<DocChar> chars, float width, float size)
        {
            var lines = new List<Line> { new Line() };
            foreach (var c in chars.Take(chars.Count - 1))
            {
                string text = c.Field != null ? c.Field.Result : c.C.ToString();
                foreach (char ch in text)
                {
                    var line = lines.Last();
                    if (ch == '\n' || ch == '\f')
                    {
                        lines.Add(new Line { PageBreak = ch == '\f' });
                        continue;
                    }
                    // The run's font name is not used: every character is set in Helvetica or
                    // Helvetica-Bold, while the DevExpress export uses and embeds the run's own
                    // font.
                    var piece = new Piece { Text = ch == '\t' ? " " : ch.ToString(), Size = c.FontSize ?? size, Bold = c.Bold, Color = c.ForeColor ?? Color.Black };
                    piece.Width = Measure(piece.Text[0], piece.Size, piece.Bold);
                    if (line.Width + piece.Width > width && line.Pieces.Count > 0)
                    {
                        if (ch == ' ') continue;
                        line = BreakAtSpace(lines);
                    }
                    var last = line.Pieces.LastOrDefault();
                    if (last != null && last.Size == piece.Size && last.Bold == piece.Bold && last.Color == piece.Color)
                    {
                        last.Text += piece.Text;
                        last.Width += piece.Width;
                    }
                    else line.Pieces.Add(piece);
                    line.Width += piece.Width;
                }
            }
            foreach (var line in lines)
                line.Height = 1.25f * (line.Pieces.Count > 0 ? line.Pieces.Max(p => p.Size) : chars.Last().FontSize ?? size);
            return lines;
        }

        // Moves the last word of a full line (after its last space) to a new line.
        private static Line BreakAtSpace(List<Line> lines)
        {
            var full = lines.Last();
            var next = new Line();
            lines.Add(next);
            int p = full.Pieces.FindLastIndex(x => x.Text.Contains(' '));
            if (p < 0) return next;
            var cut = full.Pieces[p];
            int at = cut.Text.LastIndexOf(' ') + 1;
            var moved = full.Pieces.Skip(p + 1).ToList();
            if (at < cut.Text.Length) moved.Insert(0, new Piece { Text = cut.Text.Substring(at), Size = cut.Size, Bold = cut.Bold, Color = cut.Color });
            full.Pieces.RemoveRange(p + 1, full.Pieces.Count - p - 1);
            cut.Text = cut.Text.Substring(0, at);
            foreach (var piece in moved.Concat(new[] { cut }))
                piece.Width = piece.Text.Sum(ch => Measure(ch, piece.Size, piece.Bold));
            next.Pieces.AddRange(moved);
            full.Width = full.Pieces.Sum(x => x.Width);
            next.Width = next.Pieces.Sum(x => x.Width);
            return next;
        }

        private static float Measure(char ch, float size, bool bold)
        {
            // Bold text is measured as regular Helvetica widened by 6 per cent, and characters
            // outside ' ' to '~' as 556, not with real font metrics as in DevExpress.
            return (ch >= ' ' && ch <= '~' ? widths[ch - ' '] : 556) * size / 1000 * (bold ? 1.06f : 1);
        }

        private void DrawLine(Line line, float x, float width, ParagraphAlignment alignment, float bottom)
        {
            x += alignment == ParagraphAlignment.Center ? (width - line.Width) / 2 : alignment == ParagraphAlignment.Right ? width - line.Width : 0;
            foreach (var piece in line.Pieces)
            {
                Append("BT /{0} {1} Tf {2} rg {3} {4} Td ({5}) Tj ET\n", piece.Bold ? "F2" : "F1", piece.Size, Rgb(piece.Color), x, bottom + line.Height * 0.25f, Escape(piece.Text));
                x += piece.Width;
            }
        }

        private void Append(string format, params object[] args)
        {
            page.Append(string.Format(CultureInfo.InvariantCulture, format, args.Select(a => a is float ? ((float)a).ToString("0.##", CultureInfo.InvariantCulture) : a).ToArray()));
        }

        private static string Rgb(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###}", color.R / 255f, color.G / 255f, color.B / 255f);
        }

        // Each character becomes its one WinAnsi byte (kept as a char below 256).
        private static string Escape(string text)
        {
            var escaped = new StringBuilder();
            foreach (char ch in text)
            {
                int special = WinAnsiSource.IndexOf(ch);
                // Characters with no WinAnsi byte here, such as Cyrillic or CJK text, print as
                // '?', unlike the DevExpress export, which embeds fonts that carry them.
                char b = special >= 0 ? WinAnsiCodes[special] : ch < 256 && (ch < 0x80 || ch >= 0xA0) ? ch : '?';
                if (b == '(' || b == ')' || b == '\\') escaped.Append('\\');
                escaped.Append(b);
            }
            return escaped.ToString();
        }

        private void Save(Stream output)
        {
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (5 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"
            };
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + (6 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + pages[i].Length + " >>\nstream\n" + pages[i] + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            byte[] bytes = pdf.ToString().Select(c => (byte)c).ToArray();
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
