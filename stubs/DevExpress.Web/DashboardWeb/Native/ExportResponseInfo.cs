// Stand-in for DevExpress (not served): an exported dashboard or item, ready to download.
using System.IO;

namespace DevExpress.DashboardWeb.Native {
	public class ExportResponseInfo {
		public Stream Stream { get; set; }
		public string ContentType { get; set; }
		public string FileName { get; set; }
		public string FileFormat { get; set; }
	}
}
