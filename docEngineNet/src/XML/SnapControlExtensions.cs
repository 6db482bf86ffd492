using DevExpress.Snap;
using DevExpress.XtraRichEdit;
using System.IO;

namespace docEngineNet.XML
{
    /// <summary>
    /// The page-master steps the controllers and DocEngine run on a SnapControl.
    /// </summary>
    public static class SnapControlExtensions
    {
        /// <summary>
        /// Opens a template as ControllerDocument.save stores it (OpenXml); a template with no
        /// stream, as save leaves an empty one, opens as an empty document.
        /// </summary>
        public static void LoadPageMasterTemplate(this SnapControl a_snapControl, byte[] a_stream)
        {
            if (a_stream == null)
            {
                a_snapControl.CreateNewDocument();
                return;
            }
            using (var l_mem = new MemoryStream(a_stream))
            {
                a_snapControl.LoadDocument(l_mem, DocumentFormat.OpenXml);
            }
        }

        /// <summary>
        /// What is appended next starts on a new page.
        /// </summary>
        public static void NewPage(this SnapControl a_snapControl)
        {
            a_snapControl.Document.AppendText("\f");
        }
    }
}
