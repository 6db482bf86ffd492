/*
 * Resolves assemblies the runtime cannot find by loading copies embedded as manifest resources.
 * Attach hooks ResolveAssembly to AppDomain.AssemblyResolve. Each request first checks a cache of
 * names that already failed, then reuses any loaded assembly with the same name and culture.
 * Otherwise it looks up the lowercase name in assemblyNames, decompressing .zip resources into
 * memory and loading matching symbols when symbolNames has them. Failed names are cached, so later
 * requests for them return null at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// Holds full requested names that found no embedded resource; only the presence of a key
        /// matters, and the bool value is never read.
        /// </summary>
        static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }

            return culture.Name;
        }

        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;

            var assemblies = currentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                // Version and public key are not compared, so any loaded version with the same
                // simple name and culture is returned.
                if (!string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                if (!string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                return assembly;
            }

            return null;
        }

        static void CopyTo(Stream source, Stream destination)
        {
            // Copies in 81920-byte chunks, stopping when Read returns 0 at the end of the stream.
            var buffer = new byte[81920];
            int read;

            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        static Stream LoadStream(string fullname)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();

            if (fullname.EndsWith(".zip"))
            {
                // The using blocks dispose the resource and deflate streams, while the fully
                // copied MemoryStream is rewound and returned to the caller.
                using (var stream = executingAssembly.GetManifestResourceStream(fullname))
                using (var compressStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(compressStream, memStream);
                    memStream.Position = 0;

                    return memStream;
                }
            }

            return executingAssembly.GetManifestResourceStream(fullname);
        }

        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            // Sizes the buffer from Length and issues a single Read, so the stream must report its
            // length.
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            // Example: Foo with culture pt-BR becomes the key "pt-BR.foo"; a neutral culture has
            // an empty Name and adds no prefix.
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, name);
            }

            byte[] assemblyData;
            using (var assemblyStream = LoadStream(assemblyNames, name))
            {
                if (assemblyStream == null)
                {
                    return null;
                }

                assemblyData = ReadStream(assemblyStream);
            }

            // Symbols are optional; without them the assembly loads from its bytes alone.
            using (var symbolsStream = LoadStream(symbolNames, name))
            {
                if (symbolsStream != null)
                {
                    var symbolAssemblyData = ReadStream(symbolsStream);
                    return Assembly.Load(assemblyData, symbolAssemblyData);
                }
            }
            return Assembly.Load(assemblyData);
        }

        public static Assembly ResolveAssembly(string assemblyName)
        {
            if (nullCache.ContainsKey(assemblyName))
            {
                return null;
            }

            var name = new AssemblyName(assemblyName);

            var existingAssembly = ReadExistingAssembly(name);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, name);
            if (assembly == null)
            {
                // The name is cached even when the retargetable fallback below succeeds, so a
                // repeat request for it gets null.
                nullCache.Add(assemblyName, true);

                if (name.Flags == AssemblyNameFlags.Retargetable)
                {
                    // This is needed to load retargetable assemblies
                    return Assembly.Load(name);
                }
            }
            return assembly;
        }

        static AssemblyLoader()
        {
            // Keys are lowercase simple names, matching the lowercased key built in
            // ReadFromEmbeddedResources; for example, a request for Npgsql maps to the compressed
            // costura.npgsql.dll.zip resource.
            assemblyNames.Add("mono.security", "costura.mono.security.dll.zip");
            assemblyNames.Add("npgsql", "costura.npgsql.dll.zip");
        }

        static ResolveEventHandler ah;

        public static void Attach()
        {
            var currentDomain = AppDomain.CurrentDomain;

            // The handler is created only once, but each Attach call subscribes it again.
            if (ah == null) ah = (s, e) => { return ResolveAssembly(e.Name); };

            currentDomain.AssemblyResolve += ah;
        }
    }
}
