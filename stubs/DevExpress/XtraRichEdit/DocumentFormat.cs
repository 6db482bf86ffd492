// Stand-in for DevExpress (not served): the formats a rich-text document is read and written in.
namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Mht, WordML, OpenDocument, Doc, ePub }
}
