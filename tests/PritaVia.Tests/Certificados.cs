/*
 * Certificados makes a uniquely named temp folder with a home subfolder, then runs certificados.sh
 * through bash with that folder as its argument and waits for it to finish. Executar starts
 * programs with output redirected and with HOME and XDG_CONFIG_HOME pointing inside the folder, so
 * they read the tests' configuration and not the user's. Dispose deletes the whole folder.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace PritaVia.Tests
{
    // Test certificates made with openssl (the stand-in's certificados.sh) and trusted in a home
    // folder of the tests' own, in which the programs run.
    public sealed class Certificados : IDisposable
    {
        public readonly string Pasta = Path.Combine(Path.GetTempPath(), "pritavia-" + Guid.NewGuid().ToString("N"));

        public Certificados()
        {
            Directory.CreateDirectory(Path.Combine(Pasta, "home"));
            Executar("bash", Local("certificados.sh") + " " + Pasta).WaitForExit();
        }

        public static string Local(string nome)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, nome);
        }

        public Process Executar(string programa, string argumentos)
        {
            var info = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["HOME"] = Path.Combine(Pasta, "home");
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Pasta, "home", ".config");
            return Process.Start(info);
        }

        public void Dispose()
        {
            Directory.Delete(Pasta, true);
        }
    }
}
