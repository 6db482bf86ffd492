// Stand-in for DevExpress (not served): turns an export stream into a download.
using System.Web.Mvc;

namespace DevExpress.Web.Mvc.Internal {
	public static class ExportUtils {
		/// <summary>
		/// A null contentType keeps the result's own. Saved as a file, the download is named
		/// fileName.fileFormat.
		/// </summary>
		public static void PrepareDownloadResult(string contentType, string fileName, bool saveAsFile, string fileFormat, ref FileStreamResult result) {
			if(contentType != null)
				result = new FileStreamResult(result.FileStream, contentType);
			if(saveAsFile)
				result.FileDownloadName = fileName + "." + fileFormat;
		}
	}
}
