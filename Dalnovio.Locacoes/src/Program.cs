/*
 * Starts the application after hooking assembly resolution, so dependencies that cannot be found
 * on disk can be loaded from resources embedded in this executable.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Dalnovio.Locacoes
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main()
        {

            // Registered before Init.Start runs, because Init's code references the libraries this
            // handler may need to supply.
            AppDomain.CurrentDomain.AssemblyResolve += (object sender, ResolveEventArgs args) =>
            {
                string resourceName = new AssemblyName(args.Name).Name + ".dll";
                var resource = Array.Find(Assembly.GetExecutingAssembly().GetManifestResourceNames(), element => element.EndsWith(resourceName));

                if (resource == null)
                {
                    // Returning null lets the runtime report the load failure as usual.
                    return null;
                }

                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
                {
                    if (stream == null)
                    {
                        return null;
                    }

                    Byte[] assemblyData = new Byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    return Assembly.Load(assemblyData);
                }
            };

            Init.Start();

        }
    }
}
