// TestExecutor (DevExpress.EasyTest.Framework) running scripts as a runner loads it, against the example host's Notes
// adapter: a passing script, commands that fail (check, unexpected error, time limit), a batch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.EasyTest.Framework;
using DevExpress.EasyTest.Framework.Loggers;
using EasyTestHost;
using Xunit;

public class TestExecutorTests
{
    static Options NotesOptions()
    {
        var options = new Options();
        var notes = new TestApplication("Notes");
        notes.Parameters["Adapter"] = typeof(NotesAdapter).AssemblyQualifiedName;
        options.Applications.Add(notes.Name, notes);
        options.Aliases["Greeting"] = "Hello";
        return options;
    }

    static string Script(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

    static List<TestResult> Run(Action<TestExecutor> run, Options options = null, Action<TestExecutor> setUp = null)
    {
        int first = Logger.Instance.Results.Count;
        var executor = new TestExecutor(options ?? NotesOptions());
        setUp?.Invoke(executor);
        run(executor);
        return Logger.Instance.Results.Skip(first).ToList();
    }

    [Fact]
    public void RunTest_PassingScript_RunsEachCommandThroughTheAdapterAndPasses()
    {
        var commands = new List<string>();
        var results = Run(e => e.RunTest(Script("example.ets")), setUp: e => e.AfterExecuteCommand += (c, a) => commands.Add(a.Command.Name + " " + a.Command.Parameters.MainParameter.Value));

        Assert.Equal(new[] { "Type Hello", "CheckText Hello" }, commands);
        var result = Assert.Single(results);
        Assert.Equal(TestState.Passed, result.State);
        Assert.Equal("Notes", result.ApplicationName);
        Assert.Empty(result.Errors);
    }

    [Fact]
    public void RunTest_FailingCommand_IsReportedWithItsLine()
    {
        // A failed check (TestException from the adapter): Failed, with the command's line and the views.
        var failed = Assert.Single(Run(e => e.RunTest(Script("failing.ets"))));
        Assert.Equal(TestState.Failed, failed.State);
        Assert.Equal("The text is 'Hello', not 'Goodbye' (line 4)", Assert.Single(failed.Errors));
        Assert.Equal(new[] { "Text", "TestExecutorLog" }, failed.Views.Select(v => v.applicationViewName));

        // Any other exception: a Warning quoting it; with RepeatWarningTest the run is made once more
        // and only the repeat is kept.
        string dir = Path.Combine(Path.GetTempPath(), "easytest-" + Guid.NewGuid());
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "unknown.ets"), "#Application Notes\n*Type a\n*Paste b\n");
        File.WriteAllText(Path.Combine(dir, "slow.ets"), "#Application Notes\n#TimeLimit 00:00:01\n*Wait 30\n");
        var options = NotesOptions();
        options.RepeatWarningTest = true;
        int starts = 0;
        var warning = Assert.Single(Run(e => e.RunTest(Path.Combine(dir, "unknown.ets")), options, e => e.ApplicationStarting += (s, a) => starts++));
        Assert.Equal(2, starts);
        Assert.Equal(TestState.Warning, warning.State);
        Assert.StartsWith("Caught the 'System.NotSupportedException' exception. Exeption text: 'Notes has no command Paste'", warning.Errors.Single());
        Assert.EndsWith("(line 3)", warning.Errors.Single());

        // A command running past the script's time limit: the script thread is aborted.
        var slow = Assert.Single(Run(e => e.RunTest(Path.Combine(dir, "slow.ets"))));
        Assert.Equal("Test is aborted. TimeLimit:00:00:01. Timeout expired (line 3)", Assert.Single(slow.Errors));
        Assert.True(slow.Duration < TimeSpan.FromSeconds(10), slow.Duration.ToString());
        Directory.Delete(dir, true);
    }

    [Fact]
    public void RunBatch_RunsEachScriptInTurn()
    {
        var results = Run(e => e.RunBatch(new[] { Script("example.ets"), Script("failing.ets") }));

        Assert.Equal(new[] { "example Passed", "failing Failed" }, results.Select(r => r.TestName + " " + r.State));
    }
}
