// docEngineNet's actions as the program runs them: PDF generation and the errors of its command
// line as a separate process, the page-master editor in this process (under Xvfb), on the
// database named by DALNOVIO_DB (default "dalnovio").
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Snap;
using DevExpress.XtraRichEdit;
using docEngineNet.Router;
using docEngineNet.XML;
using Npgsql;
using Xunit;

/// <summary>
/// Each test that needs a template inserts its own crm.pagemaster row under a new GUID and deletes
/// it in finally. The PDF and command-line tests run docEngineNet.exe as a separate mono process
/// with DbArgs. The editor and table tests run in this process.
/// </summary>
public class DocEngineTests
{
    static readonly string Db = Environment.GetEnvironmentVariable("DALNOVIO_DB") ?? "dalnovio";
    /// <summary>
    /// These key=value arguments go on every process run. They name the same database and role that
    /// Open uses.
    /// </summary>
    static readonly string[] DbArgs = { "db_host=127.0.0.1", "db_port=5432", "db_name=" + Db, "db_user=" + Db + "_admin", "db_pass=422747-357911-127718-22577-317430-285343-1331-1000-" };

    [Fact]
    public void GeneratePdf_RendersTheXmlOnThePageMasterInOrder()
    {
        // The template holds a heading line and the $DOCUMENT_SUMMARY$ line. It is saved as
        // OpenXml and stored as a new page master row.
        var template = new SnapControl();
        template.Document.AppendText("PROPOSTA COMERCIAL\r\n$DOCUMENT_SUMMARY$\r\n");
        var docx = new MemoryStream();
        template.SaveDocument(docx, DocumentFormat.OpenXml);
        Guid id = NewPageMaster(docx.ToArray());
        string dir = Path.Combine(Path.GetTempPath(), "docengine-" + id), xml = Path.Combine(dir, "proposta.xml"), pdf = Path.Combine(dir, "proposta.pdf");
        Directory.CreateDirectory(dir);
        // The copied proposta.xml gets its idPagemaster replaced by the new row's id, so the
        // engine renders with this test's template.
        File.WriteAllText(xml, Regex.Replace(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "proposta.xml")), "<idPagemaster>.*</idPagemaster>", "<idPagemaster>" + id + "</idPagemaster>"));
        try
        {
            // action=3 renders the XML file to the PDF path given by pdffilepath.
            var run = Run(new[] { "action=3", "filepath=" + xml, "pdffilepath=" + pdf }.Concat(DbArgs).ToArray());
            Assert.True(run.Item1 == 0, run.Item2);
            // The PDF is read as Latin-1 (code page 28591) so each byte becomes one character.
            // Only text shown by Tj operators in uncompressed content is matched, and backslash
            // escapes are undone, so \( becomes (.
            string text = string.Join(" ", Regex.Matches(Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(pdf)), @"\(((?:\\.|[^\\)])*)\) Tj")
                .Cast<Match>().Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")));
            // Each field must be found at or after the end of the previous match, so the order is
            // checked. Repeated captions must also appear again: "Capítulo 1 - Objeto" is found
            // once in the summary, then again after "Capítulo 2 - Condições" in the body.
            int at = 0;
            foreach (string field in new[] { "PROPOSTA COMERCIAL", "Proposta 2024/0153", "Capítulo 1 - Objeto", "Capítulo 2 - Condições",
                "Capítulo 1 - Objeto", "Locação de equipamentos", "Equipamento", "Quantidade", "Valor", "Andaime tubular", "10", "1.000,00",
                "Escora metálica", "5", "500,00", "Total", "1.500,00", "Capítulo 2 - Condições", "1. Prazo de locação de 30 dias", "2. Entrega e retirada" })
            {
                int found = text.IndexOf(field, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "\"" + field + "\" after position " + at + " in: " + text);
                at = found + field.Length;
            }
        }
        finally
        {
            Directory.Delete(dir, true);
            Sql("DELETE FROM crm.pagemaster WHERE pagemaster = @id", id);
        }
    }

    [Fact]
    public void GeneratePdf_TotalOfAOneColumnTable()
    {
        var template = new SnapControl();
        template.Document.AppendText("PROPOSTA COMERCIAL\r\n");
        var docx = new MemoryStream();
        template.SaveDocument(docx, DocumentFormat.OpenXml);
        Guid id = NewPageMaster(docx.ToArray());
        string dir = Path.Combine(Path.GetTempPath(), "docengine-" + id), xml = Path.Combine(dir, "proposta.xml"), pdf = Path.Combine(dir, "proposta.pdf");
        Directory.CreateDirectory(dir);
        string source = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "proposta.xml"));
        // This removes the header and the cells of columns 1 and 2. The lazy .*? keeps each
        // removal to one cell, leaving a one-column table whose total is still 1.500,00.
        source = Regex.Replace(source, "<th columnID=\"[12]\"[^>]*/>|<td><columnID>[12]</columnID>.*?</td>", "");
        File.WriteAllText(xml, Regex.Replace(source, "<idPagemaster>.*</idPagemaster>", "<idPagemaster>" + id + "</idPagemaster>"));
        try
        {
            var run = Run(new[] { "action=3", "filepath=" + xml, "pdffilepath=" + pdf }.Concat(DbArgs).ToArray());
            Assert.True(run.Item1 == 0, run.Item2);
            // A plain search of the raw file is enough here because only the total is checked, not
            // the order.
            Assert.Contains("(1.500,00) Tj", Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(pdf)));
        }
        finally
        {
            Directory.Delete(dir, true);
            Sql("DELETE FROM crm.pagemaster WHERE pagemaster = @id", id);
        }
    }

    [Fact]
    public void PageMasterEditor_SavesTheTemplateBackToCrmPagemaster()
    {
        // The row starts with a NULL stream, which the editor then fills.
        Guid id = NewPageMaster(null);
        // DbArgs plus idTemplate become a name-to-value map, split at each '='.
        var values = DbArgs.Concat(new[] { "idTemplate=" + id }).Select(a => a.Split('=')).ToDictionary(p => p[0], p => p[1]);
        // ShellParameters is built through its non-public constructor, and its private dictionary
        // is filled. It is then set as the static instance, so ViewPageMaster reads these values
        // as if from the command line. The instance stays set afterwards.
        var parameters = Activator.CreateInstance(typeof(ShellParameters), true);
        var dictionary = (Dictionary<string, string>)typeof(ShellParameters).GetField("parameters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(parameters);
        foreach (var pair in values) dictionary.Add(pair.Key, pair.Value);
        typeof(ShellParameters).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, parameters);
        var messages = new List<string>();
        // Every 200 ms the timer closes any modal window and records its title. The test expects
        // none to appear.
        var closer = new Timer { Interval = 200 };
        closer.Tick += (s, e) => { foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { messages.Add(box.Text); box.Close(); } };
        closer.Start();
        try
        {
            using (var form = new ViewPageMaster())
            {
                form.Show();
                // DoEvents lets the shown form finish loading before its controls are looked up.
                Application.DoEvents();
                var editor = form.Controls.OfType<SnapControl>().Single();
                editor.SelectedText = "PROPOSTA COMERCIAL\r\n";
                var tools = form.Controls.OfType<ToolStrip>().Single().Items;
                tools["insertAutoTableOfContentsItem"].PerformClick();
                // After the table-of-contents item runs, barButtonItem2 is clicked. The assertions
                // below expect the template to have been written to crm.pagemaster.
                tools["barButtonItem2"].PerformClick();
            }
            Assert.Empty(messages);
            var saved = new SnapControl();
            saved.LoadPageMasterTemplate(Stream(id));
            // The reloaded template must contain the heading followed by $DOCUMENT_SUMMARY$
            // exactly once.
            Assert.Single(saved.Document.FindAll("PROPOSTA COMERCIAL\r\n$DOCUMENT_SUMMARY$\r\n", DevExpress.XtraRichEdit.API.Native.SearchOptions.None));
        }
        finally
        {
            closer.Stop();
            Sql("DELETE FROM crm.pagemaster WHERE pagemaster = @id", id);
        }
    }

    [Fact]
    public void Table_PutsEachCellInItsColumnAndKeepsTheLastRow()
    {
        var table = new documentTable();
        foreach (string id in new[] { "1", "2", "3" }) table.header.Add(new documentTableTH { columnID = id, label = "C" + id, columnSize = "30" });
        // The cells arrive out of column order. The expected text puts b1 beside a1, leaves b2
        // empty, and keeps the last row even though only a4 is filled.
        foreach (string cell in new[] { "2 b1", "1 a1", "3 c1", "1 a2", "3 c2", "1 a3", "2 b3", "3 c3", "1 a4" })
            table.tr.Add(new documentTableTRTD { columnID = cell.Split(' ')[0], value = cell.Split(' ')[1] });
        var snap = new SnapControl();
        new docEngineNet.Engine.TableEngine(table, snap.Document).RenderInSnap();
        Assert.NotEqual(IntPtr.Zero, snap.Handle);   // the editor shows the document once it has a window
        Assert.StartsWith("C1\tC2\tC3\r\na1\tb1\tc1\r\na2\t\tc2\r\na3\tb3\tc3\r\na4\t\t\r\n", snap.Text);
    }

    [Theory]
    [InlineData("Action n", "action=9")]
    [InlineData("filepath n", "action=3", "filepath=a=b.xml", "pdffilepath=out.pdf")]
    public void CommandLineMistake_StopsWithTheCodesMessage(string message, params string[] args)
    {
        // Both cases must end with a non-zero exit code and the expected text on standard error.
        // One passes an unknown action=9; the other passes a filepath whose value contains '='.
        var run = Run(args);
        Assert.NotEqual(0, run.Item1);
        Assert.Contains(message, run.Item2);
    }

    static Tuple<int, string> Run(params string[] args)
    {
        // Each argument is wrapped in double quotes before the string is passed to mono.
        var start = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "docEngineNet.exe") }.Concat(args).Select(a => "\"" + a + "\"")))
        {
            UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true, StandardErrorEncoding = Encoding.UTF8
        };
        using (var process = Process.Start(start))
        {
            // Standard output is drained asynchronously while standard error is read
            // synchronously, so neither pipe can fill up and block the process.
            process.StandardOutput.ReadToEndAsync();
            string error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            return Tuple.Create(process.ExitCode, error);
        }
    }

    static Guid NewPageMaster(byte[] stream)
    {
        Guid id = Guid.NewGuid();
        Sql("INSERT INTO crm.pagemaster (pagemaster, codigo, descricao, stream) VALUES (@id, 'TESTE', 'Teste', @stream)", id, stream);
        return id;
    }

    /// <summary>
    /// Returns null when no row matches or when the stream is NULL.
    /// </summary>
    static byte[] Stream(Guid id)
    {
        using (var connection = Open())
        using (var command = new NpgsqlCommand("SELECT stream FROM crm.pagemaster WHERE pagemaster = @id", connection))
        {
            command.Parameters.AddWithValue("id", id);
            return command.ExecuteScalar() as byte[];
        }
    }

    static void Sql(string sql, Guid id, byte[] stream = null)
    {
        using (var connection = Open())
        using (var command = new NpgsqlCommand(sql, connection))
        {
            command.Parameters.AddWithValue("id", id);
            // Both @id and @stream are always bound, the latter as bytea or NULL, so one helper
            // serves the insert and the deletes.
            command.Parameters.AddWithValue("stream", (object)stream ?? DBNull.Value).NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Bytea;
            command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Each call opens a new connection, which the caller disposes through its using block.
    /// </summary>
    static NpgsqlConnection Open()
    {
        var connection = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=" + Db + ";Username=" + Db + "_admin;Password=422747-357911-127718-22577-317430-285343-1331-1000-");
        connection.Open();
        return connection;
    }
}
