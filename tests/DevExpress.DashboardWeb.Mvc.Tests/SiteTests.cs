/*
 * Site is an xUnit class fixture that runs the site once for all of SiteTests. It copies the two
 * assemblies into site/bin and gets a free port by binding a listener to port 0 and then releasing
 * it. It then starts xsp4 under mono on that port and polls dataSources until the server answers.
 * Get blocks on each request and deserializes the JSON body whatever the status, so the tests can
 * check the dashboard list, a load by URL, and a 404 error body alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Web.Script.Serialization;
using Xunit;

namespace DevExpress.DashboardWeb.Mvc.Tests {
	/// <summary>
	/// The site of DevExpress.DashboardWeb.Mvc (site/) served on a free loopback port, as the README starts it.
	/// </summary>
	public sealed class Site : IDisposable {
		readonly Process server;
		public readonly string BaseUrl;
		public readonly HttpClient Client = new HttpClient();
		public Site() {
			string output = AppDomain.CurrentDomain.BaseDirectory, site = Path.Combine(output, "site");
			Directory.CreateDirectory(Path.Combine(site, "bin"));
			foreach(string dll in new[] { "DevExpress.DashboardWeb.Mvc.dll", "DevExpress.Web.dll" })
				File.Copy(Path.Combine(output, dll), Path.Combine(site, "bin", dll), true);
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			BaseUrl = "http://127.0.0.1:" + port + "/dashboardDesigner/";
			server = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(output, "xsp4.exe")}\" --address 127.0.0.1 --port {port} --root \"{site}\"") { UseShellExecute = false });
			// This allows up to 120 tries 500 ms apart, about 60 seconds. Any HTTP answer ends the
			// wait, even an error status; only a failed connection surfaces from Result as
			// AggregateException.
			for(int i = 0; i < 120; i++) {
				try {
					Client.GetAsync(BaseUrl + "dataSources").Result.Dispose();
					return;
				} catch(AggregateException) {
					Thread.Sleep(500);
				}
			}
			// The server process is killed before the throw so that it does not outlive a fixture
			// that failed to start.
			Dispose();
			throw new TimeoutException("The site did not answer at " + BaseUrl);
		}
		/// <summary>
		/// The body is deserialized even for error statuses, which lets the not-found test read the
		/// message out of the JSON error.
		/// </summary>
		public (HttpStatusCode, T) Get<T>(string url) {
			using(HttpResponseMessage response = Client.GetAsync(url).Result)
				return (response.StatusCode, new JavaScriptSerializer().Deserialize<T>(response.Content.ReadAsStringAsync().Result));
		}
		public void Dispose() {
			if(!server.HasExited)
				server.Kill();
			server.WaitForExit();
			Client.Dispose();
		}
	}

	public class SiteTests : IClassFixture<Site> {
		readonly Site site;
		public SiteTests(Site site) {
			this.site = site;
		}

		[Fact]
		public void DashboardsListsTheStoredDashboardsAndEachLoadsFromItsUrl() {
			var (status, dashboards) = site.Get<List<Dictionary<string, object>>>(site.BaseUrl + "dashboards");
			Assert.Equal(HttpStatusCode.OK, status);
			// The comparison is ordered, so the list must come back with contratos before
			// equipamentos.
			Assert.Equal(new[] { "contratos", "equipamentos" }, dashboards.ConvertAll(d => (string)d["id"]));
			Assert.Equal("Contratos por mês", dashboards[0]["name"]);
			Assert.Equal(site.BaseUrl + "dashboards/contratos", dashboards[0]["url"]);

			// The second entry's own url is followed as given, which checks that the listed URLs
			// really load.
			var (loadStatus, dashboard) = site.Get<Dictionary<string, object>>((string)dashboards[1]["url"]);
			Assert.Equal(HttpStatusCode.OK, loadStatus);
			Assert.Equal("equipamentos", dashboard["id"]);
			Assert.Contains("<Grid ComponentName=\"equipamentosLocados\"", (string)dashboard["xml"]);
		}

		[Fact]
		public void AnUnknownDashboardIdAnswersNotFoundWithTheErrorInJson() {
			var (status, error) = site.Get<Dictionary<string, object>>(site.BaseUrl + "dashboards/nada");
			Assert.Equal(HttpStatusCode.NotFound, status);
			Assert.Contains("'nada'", (string)error["message"]);
		}
	}
}
