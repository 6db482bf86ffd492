// Stands in for the EasyTest runner framework, which is not served (own code from TestExecutor's calls):
// the test log. Each run of a script for an application gets a TestResult; exceptions set its
// state (WarningException: Warning, any other: Failed) and add their text with the script line.
// The results of a test are written to the console when its log ends.
using System;
using System.Collections.Generic;
using DevExpress.EasyTest.Framework.Loggers;

namespace DevExpress.EasyTest.Framework {
    public class Logger {
        public static Logger Instance { get; } = new Logger();

        string testName, fileName;
        int firstResultOfTest;
        TestResult current;

        public List<TestResult> Results { get; } = new List<TestResult>();

        public TestState TestState {
            get { return current == null ? TestState.Passed : current.State; }
        }

        public void RunBatch(string[] fileNames) {
            Console.WriteLine("Batch of {0} test(s)", fileNames.Length);
        }

        public void StartLog(string name, string fileName) {
            testName = name;
            this.fileName = fileName;
            firstResultOfTest = Results.Count;
            current = null;
        }

        public void ApplicationStarting(string applicationName) {
            current = new TestResult { TestName = testName, FileName = fileName, ApplicationName = applicationName, Started = DateTime.Now };
            Results.Add(current);
        }

        public void ApplicationStarted(string applicationName) {
            EasyTestTracer.Tracer.LogText("Application started: " + applicationName);
        }

        public void Exception(Exception e) {
            if (current == null)
                ApplicationStarting("");
            EasyTestException easyTestException = e as EasyTestException;
            current.Errors.Add(easyTestException != null && easyTestException.PositionInScript != null ? e.Message + " (" + easyTestException.PositionInScript + ")" : e.Message);
            if (!(e is WarningException))
                current.State = TestState.Failed;
            else if (current.State == TestState.Passed)
                current.State = TestState.Warning;
        }

        public void SaveApplicationViews(List<ApplicationView> views) {
            current.Views.AddRange(views);
        }

        public void FinishApplication() {
            current.Duration = DateTime.Now - current.Started;
        }

        public void FinishIgnoredApplication(string applicationName) {
            ApplicationStarting(applicationName);
            current.State = TestState.Ignored;
        }

        // Drops the result of the application run that just ended (before it is run again).
        public void ClearCurrentTestLog() {
            Results.Remove(current);
            current = null;
        }

        public void EndLog() {
            for (int i = firstResultOfTest; i < Results.Count; i++)
                Console.WriteLine(Results[i]);
            current = null;
            firstResultOfTest = Results.Count;
        }
    }
}
