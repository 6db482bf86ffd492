// Stand-in for DevExpress (not served): creates tables in the document.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class TableCollection
    {
        private readonly Document document;

        internal TableCollection(Document document) { this.document = document; }

        /// <summary>A table starts a paragraph of its own: a mark is put before it in mid-paragraph.</summary>
        public Table Create(DocumentPosition pos, int rowCount, int columnCount, AutoFitBehaviorType autoFitBehavior)
        {
            if (pos.Pos > 0 && document.Chars[pos.Pos - 1].C != '\n') document.InsertText(pos, "\n");
            var table = new Table(document);
            int at = pos.Pos;
            for (int r = 0; r < rowCount; r++) at = table.InsertRow(r, columnCount, at);
            return table;
        }
    }
}
