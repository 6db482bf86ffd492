// Stand-in for DevExpress (not served): writes a table (a header row, then rows of values) as an
// .xlsx workbook of one sheet: the Open XML parts zipped, numbers as numbers, dates as dates,
// everything else as text. Used by the grid and tree list exports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;

namespace DevExpress.XtraGrid
{
    internal static class XlsxWriter
    {
        public static void Write(string path, string sheetName, IList<string> header, IEnumerable<object[]> rows)
        {
            var sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            int r = 1;
            AppendRow(sheet, r++, header, true);
            foreach (var row in rows) AppendRow(sheet, r++, row, false);
            sheet.Append("</sheetData></worksheet>");

            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                Part(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/><Override PartName=\"/xl/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml\"/></Types>");
                Part(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Part(zip, "xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\""
                    + SecurityElement.Escape(SheetName(sheetName)) + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Part(zip, "xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/><Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/></Relationships>");
                Part(zip, "xl/styles.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><styleSheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><numFmts count=\"1\"><numFmt numFmtId=\"164\" formatCode=\"dd/mm/yyyy hh:mm\"/></numFmts><fonts count=\"2\"><font><sz val=\"11\"/><name val=\"Calibri\"/></font><font><b/><sz val=\"11\"/><name val=\"Calibri\"/></font></fonts><fills count=\"1\"><fill><patternFill patternType=\"none\"/></fill></fills><borders count=\"1\"><border/></borders><cellStyleXfs count=\"1\"><xf/></cellStyleXfs><cellXfs count=\"3\"><xf/><xf numFmtId=\"164\" applyNumberFormat=\"1\"/><xf fontId=\"1\" applyFont=\"1\"/></cellXfs></styleSheet>");
                Part(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
            }
        }

        private static string SheetName(string name)
        {
            var clean = new StringBuilder();
            foreach (var c in name ?? "") if ("[]:*?/\\".IndexOf(c) < 0) clean.Append(c);
            return clean.Length == 0 ? "Dados" : clean.ToString(0, Math.Min(31, clean.Length));
        }

        private static void AppendRow(StringBuilder sheet, int r, IList<object> values, bool header)
        {
            sheet.Append("<row r=\"").Append(r).Append("\">");
            for (int c = 0; c < values.Count; c++)
            {
                var v = values[c];
                var at = Column(c) + r;
                if (v is DateTime d) sheet.Append($"<c r=\"{at}\" s=\"1\"><v>{d.ToOADate().ToString(CultureInfo.InvariantCulture)}</v></c>");
                else if (!header && (v is decimal || v is double || v is float || v is int || v is long || v is short))
                    sheet.Append($"<c r=\"{at}\"><v>{Convert.ToDecimal(v).ToString(CultureInfo.InvariantCulture)}</v></c>");
                else if (v != null)
                    sheet.Append($"<c r=\"{at}\" t=\"inlineStr\"{(header ? " s=\"2\"" : "")}><is><t xml:space=\"preserve\">{SecurityElement.Escape(v.ToString())}</t></is></c>");
            }
            sheet.Append("</row>");
        }

        private static void AppendRow(StringBuilder sheet, int r, IList<string> values, bool header)
        {
            var row = new object[values.Count];
            for (int i = 0; i < row.Length; i++) row[i] = values[i];
            AppendRow(sheet, r, row, header);
        }

        private static string Column(int index)
        {
            var name = "";
            for (index++; index > 0; index = (index - 1) / 26) name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }

        private static void Part(ZipArchive zip, string name, string content)
        {
            using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(content);
        }
    }
}
