// Stand-in for xsp4 (see xsp4.csproj): lives in the site's application domain and hands each request
// that HttpListener receives to ASP.NET.
using System;
using System.Net;
using System.Threading;
using System.Web;

namespace Xsp4 {
	public class SiteHost : MarshalByRefObject {
		HttpListener listener;
		public void Listen(string prefix) {
			listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			new Thread(() => {
				while(true) {
					HttpListenerContext context = listener.GetContext();
					ThreadPool.QueueUserWorkItem(_ => HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context)));
				}
			}) { IsBackground = true }.Start();
		}
		public override object InitializeLifetimeService() {
			return null;
		}
	}
}
