/*
 * Renders a parsed document object tree into a DevExpress Snap document and can build a table of
 * contents from it. Render walks documentBody recursively. It appends RTF blocks and chapter
 * headings, inserts HTML lists at the caret and hands tables to TableEngine. When the placeholder
 * text is found at construction, each chapter heading gets a TC entry field, and the first heading
 * also carries the document summary entry. RenderTableOfContents then turns the placeholder into a
 * TOC field that collects those entries, so it has to run after RenderInSnap. ToPdf exports
 * whatever the control currently holds.
 */
using DevExpress.Snap;
using DevExpress.XtraRichEdit.API.Native;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using docEngineNet.XML;
using System.Windows.Forms;

namespace docEngineNet.Engine
{
    public class DocEngine
    {
        private nsDocumentObject xml;
        private DevExpress.Snap.SnapControl snapControl;

        // summaryPlaceHolder range in document
        private DocumentRange m_summaryPlaceHolder;
        private string m_summaryPlaceHolderSTR;
        /// <summary>
        /// Range of the first rendered chapter heading. It stays null until that heading exists,
        /// and once set it stops later chapters from adding the document summary entry again.
        /// </summary>
        private DocumentRange m_documentInitRange;


        /// <summary>
        /// Looks up the placeholder right away, so the snap control must already contain the
        /// template text. If the text is absent, the range is null and every summary and TOC step
        /// becomes a no-op.
        /// </summary>
        public DocEngine(nsDocumentObject xml, DevExpress.Snap.SnapControl snap, string a_summaryPlaceHolder)
        {
            this.xml = xml;
            this.snapControl = snap;
            m_summaryPlaceHolderSTR = a_summaryPlaceHolder;
            
            m_summaryPlaceHolder = calculateRangeForSummary();
        }

        /// <summary>
        /// Uses a fresh SnapControl and leaves the placeholder unset, so chapters render without TC
        /// entries and RenderTableOfContents returns immediately.
        /// </summary>
        public DocEngine(nsDocumentObject xml)
        {
            this.xml = xml;
            this.snapControl = new SnapControl();
        }


        private DocumentRange calculateRangeForSummary()
        {
            // Only the first match is used. Any other copies are removed later by the ReplaceAll
            // in RenderTableOfContents.
            var ocurrence = snapControl.Document.FindAll(m_summaryPlaceHolderSTR, SearchOptions.None);
            if( ocurrence.Length > 0 )
                return ocurrence[0];
            return null;
        }


        private void Render()
        {
            // Moving the caret to the end matters because markup lists are inserted at
            // CaretPosition, while blocks, chapters and tables append at the document end.
            snapControl.Document.CaretPosition = snapControl.Document.Range.End;
            
            snapControl.ScrollToCaret();
            RenderDocumentBody(xml.documentBody);
        }

        public void ToPdf(string filePath)
        {
            snapControl.ExportToPdf(filePath);
        }

        public void RenderInSnap()
        {
           Render();
        }

        /// <summary>
        /// Runs once, for the first chapter with a non-empty heading. It anchors the document-level
        /// summary entry at level 1 in front of that heading.
        /// </summary>
        private void DrawSummaryForDocument(DocumentRange a_startRange )
        {
            if (m_summaryPlaceHolder == null) return;

            this.m_documentInitRange = a_startRange;


            if (!string.IsNullOrEmpty(xml.documentHeader.summary))
            {
                GenerateFieldSummary(m_documentInitRange, this.xml.documentHeader.summary, 1);
            }


        }

        private void GenerateFieldSummary(DocumentRange a_SummaryTextRange, string a_summaryText, int a_level)
        {
            // Builds a Word-style TC field such as TC "Intro" \f defaultGroup \l 2. The \f
            // identifier must match the one in the TOC field code for the entry to be collected.
            snapControl.Document.Fields.Create(a_SummaryTextRange.Start, string.Format("TC \"{0}\" \\f {1} \\l {2}", a_summaryText, "defaultGroup", a_level));
        }
        
        private void RenderDocumentBody(List<object> body, int t_levelChapter=0)
        {

            // The parameter is overwritten, so chapters at every nesting depth, including those
            // inside repeaters, are entered at level 2.
            t_levelChapter = 2;

            // renderiza objetos generico
            foreach (var obj in body)
            {
                // Objects of any type not tested here are skipped without output.
                if (obj is documentChapter)
                {
                   documentChapter chapter = (documentChapter)obj;

                   RenderDocumentChapter(chapter , t_levelChapter  );
                   // The chapter heading is rendered before the recursion, so the heading precedes
                   // the chapter's own content in the document.
                   RenderDocumentBody(chapter.documentBody , t_levelChapter);
                }
                else if (obj is documentBlock)
                {
                    documentBlock block = (documentBlock)obj;
                    RenderDocumentBlock(block);
                }
                else if (obj is documentRepeater)
                {
                    documentRepeater repeater = (documentRepeater)obj;
                    RenderDocumentRepeater(repeater);
                }
                else if (obj is documentTable)
                {
                    documentTable table = (documentTable)obj;
                    RenderDocumentTable(table);
                }
                else if (obj is documentMarkupList)
                {
                    documentMarkupList markupList = (documentMarkupList)obj;
                    RenderDocumentMarkupList(markupList);
                }
            }
        }

        private void RenderDocumentMarkupList(documentMarkupList markupList)
        {
            string numberingListStr = string.Empty;
            string strItens = string.Empty;
            string type = markupList.type.ToString();
            // The value "n" maps to "1", the HTML list-item type for decimal numbering. Other
            // values pass through unchanged.
            if (   type.Equals( "n") )
                type = "1";


            foreach (var item in markupList.item )
            {
                strItens+=string.Format("<li type=\"{0}\">{1}</li>", type, item);
            }

            // An empty item list inserts nothing, not even the surrounding line breaks.
            if (string.IsNullOrEmpty(strItens)) return;

            string strMarkupList = string.Format("<br/><ol>{0}</ol></br>", strItens);


            // renderizando html
            DocumentRange listTextRange = snapControl.Document.InsertHtmlText(snapControl.Document.CaretPosition, strMarkupList);

            // ajeitando a porra da formatacao que o render html zoou

            CharacterProperties characters = snapControl.Document.BeginUpdateCharacters(listTextRange);
            // The try/finally ensures EndUpdateCharacters runs even if parsing the size or color
            // throws.
            try
            {
                characters.FontName = markupList.fontName;
                // The size is parsed with the invariant culture, so "10.5" means ten and a half
                // whatever the machine's locale is.
                characters.FontSize = float.Parse(markupList.fontSize, System.Globalization.CultureInfo.InvariantCulture);

                if( !string.IsNullOrEmpty(markupList.fontColor))
                {
                    string[] colors=markupList.fontColor.Split(new char[] {','});
                    // The color is applied only for exactly three comma-separated parts, read as
                    // red, green and blue. For example, "255,0,0" gives red. Other shapes keep the
                    // color produced by the HTML import.
                    if( colors.Count() == 3) {

                        characters.ForeColor = Color.FromArgb(System.Convert.ToInt32(colors[0] ), System.Convert.ToInt32(colors[1]), System.Convert.ToInt32(colors[2] ));
                    }
                }
 
            }
            finally
            {
                snapControl.Document.EndUpdateCharacters(characters);
            }
        }

        private void RenderDocumentRepeater(documentRepeater repeater)
        {
            RenderDocumentBody(repeater.documentBody );
        }

        private void RenderDocumentTable(documentTable table)
        {
            // cria a engine para a tabela
            TableEngine tbleEngine = new TableEngine(table , this.snapControl.Document  );
            tbleEngine.RenderInSnap();
        }

        private void RenderDocumentBlock(documentBlock block)
        {
            // Blocks with empty paragraph text add nothing to the document.
            if (string.IsNullOrEmpty(block.documentParagraf)) return;

            snapControl.Document.AppendRtfText(block.documentParagraf, InsertOptions.MatchDestinationStyle);
        }

        private DocumentRange RenderTableOfContentsHeading()
        {
            // Returns null when there is no placeholder. RenderTableOfContents checks this first,
            // so that null is never used there.
            if (m_summaryPlaceHolder == null) return m_summaryPlaceHolder;

            // The heading text is inserted at the placeholder position, with a line break after it
            // so that the TOC starts on its own paragraph.
            DocumentRange heading = snapControl.Document.InsertText(m_summaryPlaceHolder.Start, "Sumário\r\n");
            CharacterProperties paragraphProperties = snapControl.Document.BeginUpdateCharacters(heading);
            paragraphProperties.FontSize = 14;
            snapControl.Document.EndUpdateCharacters(paragraphProperties);

            // paragraph holding the inserted heading
            snapControl.Document.Paragraphs.Get(heading.Start).Alignment = ParagraphAlignment.Center;
            snapControl.Document.Paragraphs.Get(heading.Start).Style = snapControl.Document.ParagraphStyles["Normal"];
            snapControl.Document.Paragraphs.Get(heading.Start).OutlineLevel = 0;
            
            return heading;
        }

        /// <summary>
        /// Call this after RenderInSnap, because the TOC field only gathers the TC fields that
        /// exist when it is updated. All edits are grouped in one BeginUpdate/EndUpdate pair.
        /// </summary>
        public void RenderTableOfContents(bool insertHeading)
        {
            if (m_summaryPlaceHolder == null) return;

            snapControl.Document.BeginUpdate();

            DocumentRange startTOCRange;
            if(insertHeading)
                startTOCRange = RenderTableOfContentsHeading();
            else
                startTOCRange = m_summaryPlaceHolder;

            // The \h switch makes entries hyperlinks. The \f defaultGroup switch restricts the TOC
            // to the TC fields built by GenerateFieldSummary.
            Field field = snapControl.Document.Fields.Create(startTOCRange.Start, "TOC \\h \\f defaultGroup");

            CharacterProperties paragraphProperties = snapControl.Document.BeginUpdateCharacters(field.Range);
            paragraphProperties.Bold = false;
            paragraphProperties.FontSize = 12;

            snapControl.Document.EndUpdateCharacters(paragraphProperties);
            // The section break after the field separates the TOC from the rendered content that
            // follows.
            snapControl.Document.InsertSection(field.Range.End);


            // hack : removendo o placeHolder de summary
            snapControl.Document.ReplaceAll(m_summaryPlaceHolderSTR, "\r\n", SearchOptions.None);


            // Updating the TOC field fills in its entries. The update over all fields then
            // refreshes the rest, such as the TC fields it refers to.
            field.Update();
            snapControl.Document.Fields.Update();
            snapControl.Document.EndUpdate();
           

        }

        /// <summary>
        /// The heading is stored as RTF. A RichTextBox strips it to plain text so the TC entry
        /// shows no RTF control words.
        /// </summary>
        private string RTFToString(string a_string)
        {
            using (var richTextBox = new RichTextBox())
            {
                richTextBox.Rtf = a_string;
                return richTextBox.Text;
            }
        }

        private void RenderSummaryForChapter(documentChapter a_chapter , DocumentRange a_paragraphRange , int a_levelChapter)
        {
            if (m_summaryPlaceHolder == null) return;

            if (string.IsNullOrEmpty(a_chapter.headingText)) return;
            GenerateFieldSummary(a_paragraphRange, RTFToString(a_chapter.headingText), a_levelChapter);
        }

        private void RenderDocumentChapter(documentChapter chapter , int a_levelChapter)
        {
            if (chapter.newPage)
                snapControl.NewPage();


            // A chapter without heading text still honours newPage, but it gets no TC entry and
            // cannot become the summary anchor.
            if (string.IsNullOrEmpty(chapter.headingText)) return;

            DocumentRange paragraphRange = snapControl.Document.AppendRtfText(chapter.headingText, InsertOptions.MatchDestinationStyle);


            if (m_documentInitRange == null)
            {
                // desenha sumario para o documento inicial
                DrawSummaryForDocument(paragraphRange);
            }

            RenderSummaryForChapter(chapter, paragraphRange, a_levelChapter);
        }
    }
}
