// Stand-in for xsp4 (see xsp4.csproj): takes xsp4's options --address, --port and --root, serves
// the site in the root folder at http://address:port/ until the process is stopped.
using System;
using System.IO;
using System.Threading;
using System.Web.Hosting;

namespace Xsp4 {
	static class Program {
		static int Main(string[] args) {
			string address = "0.0.0.0", port = "8080", root = ".";
			for(int i = 0; i + 1 < args.Length; i += 2) {
				switch(args[i]) {
					case "--address": address = args[i + 1]; break;
					case "--port": port = args[i + 1]; break;
					case "--root": root = args[i + 1]; break;
					default: Console.Error.WriteLine("usage: xsp4 [--address IP] [--port N] [--root DIR]"); return 1;
				}
			}
			root = Path.GetFullPath(root);
			// ASP.NET creates the site's own application domain, which loads the host from the site's bin.
			string bin = Path.Combine(root, "bin"), self = typeof(Program).Assembly.Location;
			Directory.CreateDirectory(bin);
			if(Path.GetDirectoryName(self) != bin)
				File.Copy(self, Path.Combine(bin, Path.GetFileName(self)), true);
			var host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", root);
			string prefix = "http://" + (address == "0.0.0.0" ? "*" : address) + ":" + port + "/";
			host.Listen(prefix);
			Console.WriteLine("Listening on " + prefix + ", root " + root);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
