/*
 * Runs test scripts against one or more applications and reports results through the shared Logger
 * instance. A script is parsed once to read its parameters; then, for each application it names,
 * the script is parsed again with that application's extra commands. A fresh adapter is created,
 * databases are dropped and restored, and the commands run on a separate STA thread under a time
 * limit. Afterwards the application is closed and the adapter disposed. The adapter field, the
 * lazily created ScriptParser, the abort flag and the last command position are shared between the
 * calling thread and the command thread.
 */
namespace DevExpress.EasyTest.Framework {
    using DevExpress.EasyTest.Framework;
    using DevExpress.EasyTest.Framework.Utils;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net.Sockets;
    using System.Security.Principal;
    using System.Threading;

    public class TestExecutor {
        /// <summary>
        /// When true, FailedToJoinTestScript waits for the command thread with no time limit.
        /// </summary>
        private bool isDebugging;
        /// <summary>
        /// Current application adapter; replaced on every attempt in OpenApplicationCore, and
        /// disposed and reset to null at the end of RunApplicationTest.
        /// </summary>
        private IApplicationAdapter adapter;
        /// <summary>
        /// Written by the command thread before each command and read by the calling thread to
        /// place the timeout warning in the script.
        /// </summary>
        private PositionInScript currentExecutedCommandStartPosition;
        /// <summary>
        /// Created per application by StartApplicationLog, which must run before LogApplicationView
        /// reads it.
        /// </summary>
        private ApplicationLogHelper applicationLogHelper = null;
        /// <summary>
        /// Set by AbortTest; checked before each application and each command, so it never
        /// interrupts a command already running.
        /// </summary>
        private bool isAborted;
        private Options options;
        private ScriptParser _scriptParser;

        /// <summary>
        /// The sender passed to this event is the command itself, not the executor;
        /// AfterExecuteCommand does the same.
        /// </summary>
        public event EventHandler<ExecuteCommandEventArgs> BeforeExecuteCommand;

        public event EventHandler<ExecuteCommandEventArgs> AfterExecuteCommand;

        public event EventHandler<TestApplicationEventArgs> ApplicationStarting;

        public event EventHandler<TestApplicationEventArgs> ApplicationStarted;

        /// <summary>
        /// Raised from a finally block, so it fires even when the application run threw.
        /// </summary>
        public event EventHandler<TestApplicationEventArgs> ApplicationTestCompleted;

        public event EventHandler TestStarted;

        public event EventHandler TestCompleted;

        protected Options Options {
            get { return options; }
        }

        /// <summary>
        /// Created on first access; RunTestCore assigns null after each test, so the next test gets
        /// a fresh parser without earlier commands or parameters.
        /// </summary>
        public virtual ScriptParser ScriptParser {
            get {
                if (_scriptParser == null) {
                    _scriptParser = CreateScriptParser();
                }
                return _scriptParser;
            }
            set { _scriptParser = value; }
        }

        protected virtual ScriptParser CreateScriptParser() {
            return new ScriptParser();
        }

        /// <summary>
        /// Kills every process with the given name; failures to kill one are swallowed so the
        /// remaining ones are still tried.
        /// </summary>
        private static void KillSeviceApp(string appName) {
            Process[] aps = Process.GetProcessesByName(appName);
            foreach (Process p in aps)
                try {
                    p.Kill();
                } catch { }
        }

        private ICommandAdapter ReopenApplication(string applicationName) {
            // Socket errors while closing are ignored so the reopen still goes ahead when the
            // connection to the application is already gone.
            try {
                this.adapter.CloseApplication();
            } catch (SocketException) { }
            ICommandAdapter result = OpenApplicationCore(applicationName);
            if (result == null) {
                throw new WarningException("The ReopenApplication command failed. Couldn't reopen the application after closing it.");
            }
            return result;
        }

        private ICommandAdapter OpenApplication(string applicationName) {
            ICommandAdapter result = OpenApplicationCore(applicationName);
            if (result == null) {
                throw new WarningException(string.Format("The OpenApplication command failed. Couldn't open the {0} application.", applicationName));
            }
            return result;
        }

        /// <summary>
        /// Makes up to 30 attempts, each with a new adapter; a SocketException or
        /// InvalidOperationException moves on to the next attempt, and any other exception
        /// propagates. After 30 failures it returns null, which both callers turn into a
        /// WarningException.
        /// </summary>
        private ICommandAdapter OpenApplicationCore(string applicationName) {
            ICommandAdapter result = null;
            for (int i = 0; i < 30; i++) {
                try {
                    adapter = CreateApplicationAdapter(applicationName);
                    RunApplication(adapter, applicationName);
                    result = CreateCommandAdapterCore(adapter);
                    break;
                } catch (SocketException) { continue; } catch (InvalidOperationException) { continue; }
            }
            return result;
        }

        /// <summary>
        /// Drops all listed databases first, then restores the listed ones. Each name is looked up
        /// in options.TestDatabases, and adapters that implement IEasyTestAdapterDatabaseOperation
        /// handle the operation themselves instead of the utility.
        /// </summary>
        protected void RestoreAndDropDatabases(IApplicationAdapter adapter, TestApplication testApplication) {
            foreach (string dbName in this.ScriptParser.TestParameters.DatabasesToDrop) {
                TestDatabase testDatabase = options.TestDatabases[dbName];
                IEasyTestDatabaseOperation dbUtil = CreateDatabasesUtil(adapter, testDatabase);
                if (adapter is IEasyTestAdapterDatabaseOperation) {
                    ((IEasyTestAdapterDatabaseOperation)adapter).DropDatabases(dbUtil, testDatabase, testApplication);
                } else {
                    dbUtil.Drop(testDatabase);
                }
            }
            foreach (string dbName in this.ScriptParser.TestParameters.DatabasesToRestore) {
                TestDatabase testDatabase = options.TestDatabases[dbName];
                IEasyTestDatabaseOperation dbUtil = CreateDatabasesUtil(adapter, testDatabase);
                if (adapter is IEasyTestAdapterDatabaseOperation) {
                    ((IEasyTestAdapterDatabaseOperation)adapter).RestoreDatabases(dbUtil, testDatabase, testApplication);
                } else {
                    dbUtil.Restore(testDatabase);
                }
            }
        }

        /// <summary>
        /// The type name is looked up first in the framework's own assembly and then in the
        /// adapter's assembly; if neither has it, an exception names the type and database. The
        /// type needs a public parameterless constructor and must implement
        /// IEasyTestDatabaseOperation, or the creation or cast throws.
        /// </summary>
        internal IEasyTestDatabaseOperation CreateDatabasesUtil(IApplicationAdapter adapter, TestDatabase testDatabase) {
            string fullTypeName = testDatabase.Type;
            Type result = typeof(TestDatabase).Assembly.GetType(fullTypeName);
            if (result == null) {
                result = adapter.GetType().Assembly.GetType(fullTypeName);
            }
            if (result == null) {
                throw new Exception(string.Format("Cannot find the '{0}' DatabaseUtil for the '{1}' Database.", testDatabase.Type, testDatabase.DBName));
            }
            return (IEasyTestDatabaseOperation)Activator.CreateInstance(result);
        }

        /// <summary>
        /// Returns true only when a time limit is set and the thread has not finished within it.
        /// For example, with a 5-minute limit Join waits 5 minutes and a still-running thread
        /// yields true. A zero limit, which remains only when DefaultTimeout is 0, waits 30 seconds
        /// and reports no failure either way.
        /// </summary>
        private bool FailedToJoinTestScript(Thread thread) {
            if (isDebugging) {
                thread.Join();
                return false; //infinite (for debugging only)
            }
            if (ScriptParser.TestParameters.TimeLimit == TimeSpan.Zero) {
                thread.Join(30 * 1000); // 30 seconds
                return false;
            } else {
                return !thread.Join(ScriptParser.TestParameters.TimeLimit);
            }
        }

        /// <summary>
        /// Runs on the command thread. The name is passed by ref so a ReopenApplication command
        /// that switches applications is seen by RunApplicationTest when it closes the application.
        /// With a null adapter nothing runs.
        /// </summary>
        private void ExecuteCommands(IApplicationAdapter adapter, ref string applicationName) {
            try {
                if (adapter != null) {
                    RunApplication(adapter, applicationName);
                    ICommandAdapter commandAdapter = CreateCommandAdapterCore(adapter);
                    InternalExecuteCommands(commandAdapter, ref applicationName);
                }
            } catch (ThreadAbortException) { } catch (Exception e) {
                // Errors are logged and views are captured here, so the calling thread only sees
                // the thread finish.
                Logger.Instance.Exception(e);
                LogApplicationView(adapter);
            }
        }

        protected virtual ICommandAdapter CreateCommandAdapterCore(IApplicationAdapter adapter) {
            if (adapter != null) {
                EasyTestTracer.Tracer.LogText("CreateCommandAdapter using " + adapter.GetType().FullName);
                return adapter.CreateCommandAdapter();
            }
            return null;
        }
        
        /// <summary>
        /// An empty name yields a null adapter; RunApplicationTest then skips the database work and
        /// ExecuteCommands does nothing.
        /// </summary>
        protected virtual IApplicationAdapter CreateApplicationAdapterCore(string applicationName) {
            if (!string.IsNullOrEmpty(applicationName)) {
                return new CommonAdapterCreator(applicationName, options).CommonAdapter;
            } else {
                return null;
            }

        }

        /// <summary>
        /// ApplicationStarting fires before the adapter launches the application, and
        /// ApplicationStarted fires only after the launch returns and the logger has recorded it.
        /// </summary>
        protected virtual void RunApplication(IApplicationAdapter adapter, string applicationName) {
            TestApplication application = options.Applications[applicationName];
            if (ApplicationStarting != null) {
                ApplicationStarting(this, new TestApplicationEventArgs(application.Name));
            }
            adapter.RunApplication(application);
            Logger.Instance.ApplicationStarted(application.Name);
            if (ApplicationStarted != null) {
                ApplicationStarted(this, new TestApplicationEventArgs(application.Name));
            }
        }
        

        /// <summary>
        /// Adapters that accept preconditions get the script's precondition commands before the
        /// application is started.
        /// </summary>
        private IApplicationAdapter CreateApplicationAdapter(string applicationName) {
            IApplicationAdapter result = CreateApplicationAdapterCore(applicationName);

            if (result is IAdditionalPreconditionCommands) {
                ((IAdditionalPreconditionCommands)result).SetPreconditions(ScriptParser.PreconditionCommands);
            }
            return result;
        }

        /// <summary>
        /// The application is killed only when a name and an adapter exist; the three named
        /// processes are killed in every case.
        /// </summary>
        protected virtual void CloseApplication(string applicationName, KillApplicationConext context) {
            if (applicationName != "" && adapter != null)
                adapter.KillApplication(options.Applications[applicationName], context);
            KillSeviceApp("DW20");
            KillSeviceApp("vs7jit");
            KillSeviceApp("vsjitdebugger");
        }

        /// <summary>
        /// Views are gathered on a separate thread limited to 10 seconds. The executor log and
        /// application log are then appended, and any entry without a stream is dropped before
        /// saving.
        /// </summary>
        protected virtual void LogApplicationView(IApplicationAdapter adapter) {
            EasyTestTracer.Tracer.LogText(">LogApplicationView");
            List<ApplicationView> views = new List<ApplicationView>();
            ApplicationViewsLogger logger = new ApplicationViewsLogger(views, adapter);
            Thread thread = new Thread(logger.LogApplicationViews_ThreadHandler);
            thread.Start();
            
            // On timeout the worker is aborted and told to discard its results, and a placeholder
            // view made from a zero handle is put first in the list.
            if (!thread.Join(10000)) {
                thread.Abort();
                logger.AbortOperation();
                views.Insert(0, ImageHelper.CreateApplicationView(IntPtr.Zero));
            }
            views.Add(EasyTestLogTraceListener.GetTestExecutorLog());
            views.Add(applicationLogHelper.GetApplicationLog());
            List<ApplicationView> result = new List<ApplicationView>();
            foreach (ApplicationView av in views) {
                if (av.applicationViewStream != null) {
                    result.Add(av);
                }
            }
            Logger.Instance.SaveApplicationViews(result);
            EasyTestTracer.Tracer.LogText("<LogApplicationView");
        }
        
        /// <summary>
        /// Commands run in script order on one command adapter. Open and Reopen replace that
        /// adapter for all later commands, and the abort flag is checked before each command.
        /// </summary>
        protected virtual void InternalExecuteCommands(ICommandAdapter commandAdapter, ref string applicationName) {
            foreach (Command command in ScriptParser.Commands) {
                if (isAborted)
                    throw new WarningException("Test(s) aborted");
                try {
                    currentExecutedCommandStartPosition = command.StartPosition;
                    List<string> appNames = new List<string>(command.ApplicationNames);
                    // A command limited to {"Win"} is skipped while "Web" runs; a command with no
                    // names runs for every application.
                    if (command.ApplicationNames.Length > 0 && !appNames.Contains(applicationName))
                        continue;
                    if (BeforeExecuteCommand != null) {
                        BeforeExecuteCommand(command, new ExecuteCommandEventArgs(command));
                    }
                    if (command is DevExpress.EasyTest.Framework.Commands.ReopenApplicationCommand) {
                        //if needed reselect application name.
                        if (!string.IsNullOrEmpty( command.Parameters.MainParameter.Value)) {
                            // A non-empty main parameter switches the current application, and the
                            // name flows back through the ref parameter.
                            applicationName = command.Parameters.MainParameter.Value;
                        }
                        commandAdapter = this.ReopenApplication(applicationName);
                    }
                    else if (command is DevExpress.EasyTest.Framework.Commands.OpenApplicationCommand) {
                        commandAdapter = this.OpenApplication(applicationName);
                    }
                    else {
                        command.Execute(commandAdapter);
                    }
                    if (AfterExecuteCommand != null) {
                        AfterExecuteCommand(command, new ExecuteCommandEventArgs(command));
                    }
                }
                catch (EasyTestException e) {
                    // Exceptions thrown without a position are tagged with the failing command's
                    // start position.
                    if (e.PositionInScript == null)
                        e.PositionInScript = command.StartPosition;
                    throw e;
                }
                catch (ThreadAbortException) { }
                catch (Exception e) {
                    // Any other exception becomes a WarningException at the command's position,
                    // with type, message and stack trace, plus the inner exception's message and
                    // stack trace when present.
                    string message = string.Format("Caught the '{0}' exception. Exeption text: '{1}', stack trace: '{2}'", e.GetType().FullName, e.Message, e.StackTrace);
                    if (e.InnerException != null)
                        message += string.Format("{0}InnerException {0} message: {1} {0}stack trace: {2}.", Environment.NewLine, e.InnerException.Message, e.InnerException.StackTrace);
                    throw new WarningException(message, command.StartPosition);
                }
            }
        }
        
        /// <summary>
        /// Parses without an application name; RunTestCore uses this to read the test parameters,
        /// such as the application list and time limits.
        /// </summary>
        protected virtual void ParseScript(Stream testStream) {
            ScriptParser.ParseTest(testStream, new AliasesComposer(options.Aliases, options.ProfileName, options.Overrides), options.ScriptsPath, null);
        }

        /// <summary>
        /// Re-parses the same stream for one application. Additional commands from the previous
        /// application are cleared, and an adapter that registers commands adds its own. The
        /// adapter created here is used only for that registration.
        /// </summary>
        private void ParseScript(Stream testStream, string applicationName) {
            ScriptParser.ClearAdditionalCommands();
            if (applicationName != "") {
                IApplicationAdapter adapter = CreateApplicationAdapterCore(applicationName);
                if (adapter is ICommandsRegistrator) {
                    ICommandsRegistrator commandsRegistrator = adapter as ICommandsRegistrator;
                    commandsRegistrator.RegisterCommands(ScriptParser);
                }
            }
            // Rewinds the stream because earlier parses consumed it, so the stream must be
            // seekable.
            testStream.Position = 0;
            ScriptParser.ParseTest(testStream, new AliasesComposer(options.Aliases, options.ProfileName, options.Overrides), options.ScriptsPath, applicationName);
        }

        public TestExecutor(Options options) {
            this.options = options;
        }

        public void RunBatch(string[] testsScriptsFileNames) {
            // The batch is announced to the logger first; then each file runs in the given order.
            Logger.Instance.RunBatch(testsScriptsFileNames);
            foreach (string scriptFile in testsScriptsFileNames)
                RunTest(scriptFile);
        }

        /// <summary>
        /// A missing file is skipped without any log entry. ScriptsPath is set to the script's
        /// directory before parsing, and the stream is closed in the finally block even when the
        /// run throws.
        /// </summary>
        public void RunTest(string fileName) {
            if (File.Exists(fileName)) {
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                Logger.Instance.StartLog(Path.GetFileNameWithoutExtension(fileName), fileName);
                if (TestStarted != null) {
                    TestStarted(this, EventArgs.Empty);
                }

                try {
                    options.ScriptsPath = Path.GetDirectoryName(fileName);
                    RunTest(fs);

                } finally {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// If looking up the application throws, a helper with a null file name is used; otherwise
        /// the application's LogFileName parameter is used.
        /// </summary>
        void StartApplicationLog(string applicationName) {
            TestApplication application;
            try {
                application = options.Applications[applicationName];
            } catch {
                applicationLogHelper = new ApplicationLogHelper(null);//option 'application' may not be defined
                return;
            }
            string logFileName = application.FindParamValue("LogFileName");
            applicationLogHelper = new ApplicationLogHelper(logFileName);
        }


        public virtual void RunTest(Stream testStream) {
            RunTestCore(testStream);
        }

        /// <summary>
        /// Resets the abort flag and position, requires administrator rights and parses the script,
        /// then fills in defaults and runs each listed application in turn. Any exception is
        /// logged, and the finally block raises TestCompleted, discards the parser and ends the
        /// log.
        /// </summary>
        private void RunTestCore(Stream testStream) {
            isAborted = false;
            currentExecutedCommandStartPosition = new PositionInScript(0);
            try {
                try {
                    if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator)) {
                        throw new WarningException("Cannot run test. Use administrative privileges and retry.");
                    }
                    ParseScript(testStream);
                    // A zero time limit takes DefaultTimeout in minutes; for example, 5 becomes
                    // 00:05:00. WaitForInputIdle is filled the same way.
                    if (ScriptParser.TestParameters.TimeLimit == TimeSpan.Zero) {
                        ScriptParser.TestParameters.TimeLimit = new TimeSpan(0, options.DefaultTimeout, 0);
                    }
                    if (ScriptParser.TestParameters.WaitForInputIdle == TimeSpan.Zero) {
                        ScriptParser.TestParameters.WaitForInputIdle = new TimeSpan(0, options.WaitForInputIdle, 0);
                    }
                    if (ScriptParser.TestParameters.ApplicationNames.Count == 0) {
                        throw new TestException("A test script must have at least one application to be tested defined.", new PositionInScript(1));
                    }
                    foreach (string applicationName in ScriptParser.TestParameters.ApplicationNames) {
                        if (isAborted)
                            throw new WarningException("Test(s) aborted");
                        else if (applicationName != "" && options.Applications[applicationName].Ignored)
                            Logger.Instance.FinishIgnoredApplication(applicationName);
                        else {
                            // Upper-case mode is on when the EnableUpperCase option contains the
                            // application name as a case-insensitive substring; for example,
                            // "WinApp;Web" turns it on for "web".
                            DevExpress.EasyTest.Framework.Options.EnableUpperCaseCore = Options.EnableUpperCase.ToLower().Contains(applicationName.ToLower());
                            // The static action map is rebuilt for each application from only the
                            // entries whose AppName matches, keyed by OldAction.
                            DevExpress.EasyTest.Framework.Options.ActionsMapCore.Clear();
                            if (Options.ActionsMap.Count > 0) {
                                foreach (ActionMap map in Options.ActionsMap) {
                                    if (map.AppName == applicationName) {
                                        DevExpress.EasyTest.Framework.Options.ActionsMapCore.Add(map.OldAction, map);
                                    }
                                }
                            }
                            DevExpress.EasyTest.Framework.Loggers.TestState state = RunApplicationTest(testStream, applicationName);
                            // A run that ends in Warning is repeated once with a cleared log when
                            // RepeatWarningTest is set and no abort was requested; the second
                            // result is not checked.
                            if (state == DevExpress.EasyTest.Framework.Loggers.TestState.Warning && Options.RepeatWarningTest && !isAborted) {
                                //repeat the test once again.
                                Logger.Instance.ClearCurrentTestLog();
                                RunApplicationTest(testStream, applicationName);
                            }
                        }
                    }
                } catch (Exception e) {
                    Logger.Instance.Exception(e);
                }
            } finally {
                if (TestCompleted != null) {
                    TestCompleted(this, EventArgs.Empty);
                }
                ScriptParser = null;
                Logger.Instance.EndLog();
            }
        }

        /// <summary>
        /// Parses for this application, resets the trace and application logs, creates the adapter,
        /// prepares databases and runs the commands on a new thread. The application is closed
        /// afterwards, and the finally block always disposes the adapter.
        /// </summary>
        private DevExpress.EasyTest.Framework.Loggers.TestState RunApplicationTest(Stream testStream, string applicationName) {
            try {
                Logger.Instance.ApplicationStarting(applicationName);
                ParseScript(testStream, applicationName);
                EasyTestLogTraceListener.Init();
                StartApplicationLog(applicationName);
                adapter = CreateApplicationAdapter(applicationName);
                if (adapter != null) {
                    RestoreAndDropDatabases(adapter, options.Applications[applicationName]);
                }
                // A local copy is used so the thread's ref updates are visible after the join,
                // when the application is closed.
                string currentApplicationName = applicationName;
                Thread thread = new Thread(delegate() {
                    this.ExecuteCommands(adapter, ref currentApplicationName);
                });
                // The command thread runs in a single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();

                // On timeout, views are captured while the thread is still running and a warning
                // is logged at the last started command; then the thread is aborted.
                if (FailedToJoinTestScript(thread)) {
                    EasyTestTracer.Tracer.LogText("FailedToJoinTestScript");
                    LogApplicationView(adapter);
                    var timeLimitText = ScriptParser.TestParameters.TimeLimit.ToString();
                    Logger.Instance.Exception(new WarningException(string.Format("Test is aborted. TimeLimit:{0}. Timeout expired", timeLimitText), currentExecutedCommandStartPosition));
                    thread.Abort();
                }
                // Uses the possibly switched name, so the application that was last opened is the
                // one killed.
                CloseApplication(currentApplicationName, KillApplicationConext.TestNormalEnded);

            } catch (Exception e) {
                Logger.Instance.Exception(e);
            } finally {
                Logger.Instance.FinishApplication();
                if (ApplicationTestCompleted != null) {
                    ApplicationTestCompleted(this, new TestApplicationEventArgs(applicationName));
                }
                if (adapter != null) {
                    adapter.Dispose();
                    adapter = null;
                }
            }
            // The logger's state after this application is what RunTestCore checks to decide on a
            // repeat.
            return Logger.Instance.TestState;
        }
        
        /// <summary>
        /// Only sets the flag; the test stops before the next command or application, not in the
        /// middle of one.
        /// </summary>
        public void AbortTest() {
            isAborted = true;
        }
        public bool IsDebugging {
            get { return isDebugging; }
            set { isDebugging = value; }
        }

        /// <summary>
        /// Collects application views on a worker thread. syncObject guards isAborted, so after
        /// AbortOperation the worker leaves the shared list alone once LogApplicationView has moved
        /// on.
        /// </summary>
        class ApplicationViewsLogger {
            List<ApplicationView> views;
            IApplicationAdapter adapter;
            bool isAborted;
            object syncObject = new object();
            public ApplicationViewsLogger(List<ApplicationView> views, IApplicationAdapter adapter) {
                this.views = views;
                this.adapter = adapter;
            }
            public void LogApplicationViews_ThreadHandler() {
                try {
                    ApplicationView[] views = null;
                    if (adapter != null) {
                        views = adapter.GetApplicationViews();
                    }
                    lock (syncObject) {
                        if (isAborted) {
                            return;
                        }
                    }
                    // An empty result is replaced by a single placeholder view made from a zero
                    // handle.
                    if (views.Length == 0) {
                        views = new ApplicationView[] { ImageHelper.CreateApplicationView(IntPtr.Zero) };
                    }
                    lock (syncObject) {
                        if (isAborted) {
                            return;
                        } else {
                            this.views.AddRange(views);
                        }
                    }
                } catch (Exception ex) {
                    // On failure the error is traced, and unless the operation was aborted a
                    // placeholder view is put at the front of the list.
                    EasyTestTracer.Tracer.LogText("isAborted = " + isAborted.ToString());
                    EasyTestTracer.Tracer.LogText("Exception occurs during executing LogApplicationView: " + ex.Message);
                    EasyTestTracer.Tracer.LogText("Stack: \r\n" + ex.StackTrace);
                    lock (syncObject) {
                        if (isAborted) {
                            return;
                        } else {
                            this.views.Insert(0, ImageHelper.CreateApplicationView(IntPtr.Zero));
                        }
                    }
                }
            }
            /// <summary>
            /// Taking the lock means that once this returns, the worker cannot start adding views.
            /// </summary>
            public void AbortOperation() {
                lock (syncObject) {
                    isAborted = true;
                }
            }
        }
    }

    /// <summary>
    /// Carries the command for BeforeExecuteCommand and AfterExecuteCommand.
    /// </summary>
    public class ExecuteCommandEventArgs : EventArgs {
        Command command;
        public ExecuteCommandEventArgs(Command command) {
            this.command = command;
        }
        public Command Command {
            get { return command; }
        }
    }

    /// <summary>
    /// Carries the application name for the application start and completion events.
    /// </summary>
    public class TestApplicationEventArgs : EventArgs {
        string applicationName;
        public string ApplicationName {
            get { return applicationName; }
        }
        public TestApplicationEventArgs(string applicationName) {
            this.applicationName = applicationName;
        }
    }
}
