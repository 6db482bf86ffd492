// Stand-in for xsp4 (see xsp4.csproj): one HttpListener request as ASP.NET reads and answers it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace Xsp4 {
	class ListenerWorkerRequest : SimpleWorkerRequest {
		readonly HttpListenerContext context;
		public ListenerWorkerRequest(HttpListenerContext context)
			: base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), null) {
			this.context = context;
		}
		public override string GetHttpVerbName() { return context.Request.HttpMethod; }
		public override string GetHttpVersion() { return "HTTP/" + context.Request.ProtocolVersion; }
		public override string GetRawUrl() { return context.Request.RawUrl; }
		public override string GetServerName() { return context.Request.Url.Host; }
		public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
		public override int GetRemotePort() { return context.Request.RemoteEndPoint.Port; }
		public override string GetLocalAddress() { return context.Request.LocalEndPoint.Address.ToString(); }
		public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }
		public override string GetKnownRequestHeader(int index) {
			return context.Request.Headers[GetKnownRequestHeaderName(index)];
		}
		public override string GetUnknownRequestHeader(string name) {
			return context.Request.Headers[name];
		}
		public override string[][] GetUnknownRequestHeaders() {
			return context.Request.Headers.AllKeys.Where(name => GetKnownRequestHeaderIndex(name) < 0)
				.Select(name => new[] { name, context.Request.Headers[name] }).ToArray();
		}
		public override byte[] GetPreloadedEntityBody() { return null; }
		public override bool IsEntireEntityBodyIsPreloaded() { return false; }
		public override int ReadEntityBody(byte[] buffer, int size) {
			return context.Request.InputStream.Read(buffer, 0, size);
		}
		public override void SendStatus(int statusCode, string statusDescription) {
			context.Response.StatusCode = statusCode;
			context.Response.StatusDescription = statusDescription;
		}
		public override void SendKnownResponseHeader(int index, string value) {
			SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
		}
		public override void SendUnknownResponseHeader(string name, string value) {
			if(name == "Content-Length")
				context.Response.ContentLength64 = long.Parse(value);
			else if(name == "Content-Type")
				context.Response.ContentType = value;
			else if(name != "Transfer-Encoding" && name != "Connection" && name != "Keep-Alive")
				context.Response.Headers[name] = value;
		}
		public override void SendResponseFromMemory(byte[] data, int length) {
			context.Response.OutputStream.Write(data, 0, length);
		}
		public override void SendResponseFromFile(string filename, long offset, long length) {
			using(FileStream file = File.OpenRead(filename)) {
				file.Seek(offset, SeekOrigin.Begin);
				byte[] data = new byte[length < 0 ? file.Length - offset : length];
				SendResponseFromMemory(data, file.Read(data, 0, data.Length));
			}
		}
		public override void FlushResponse(bool finalFlush) {
			context.Response.OutputStream.Flush();
		}
		public override void EndOfRequest() {
			context.Response.Close();
		}
	}
}
