// Stand-in for DevExpress (not served): the HTTP status and JSON body of a failed dashboard request.
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Xml;

namespace DevExpress.DashboardWeb.Native {
	public static class DashboardExceptionHelper {
		/// <summary>
		/// 404 for an id not held, 400 for a malformed request, 501 for what the stand-in does not
		/// do, 500 otherwise.
		/// </summary>
		public static int GetHttpStatusCode(Exception exception) {
			if(exception is KeyNotFoundException)
				return 404;
			if(exception is XmlException || exception is ArgumentException || exception is FormatException)
				return 400;
			if(exception is NotSupportedException)
				return 501;
			return 500;
		}
		public static string GetJson(Exception exception) {
			return new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { "message", exception.Message } });
		}
	}
}
