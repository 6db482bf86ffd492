// Stand-in for the suite's other programs (nsjCRM.exe, nsjEstoque.exe, nsjFinancas.exe,
// nsjFinancas_report.exe) that printing, e-mail, NF-e and the reports start: it records the
// arguments it was started with, one line per start, in "<program>.args" beside itself (arguments
// separated by tabs) and ends with exit code 0.
using System;
using System.IO;
using System.Reflection;

namespace SuiteStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string exe = Assembly.GetEntryAssembly().Location;
            File.AppendAllText(Path.ChangeExtension(exe, ".args"), string.Join("\t", args) + Environment.NewLine);
            return 0;
        }
    }
}
