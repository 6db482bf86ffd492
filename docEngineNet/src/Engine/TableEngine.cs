/*
 * Builds one Snap table from a documentTable description. RenderInSnap first turns the selected
 * header columns and the flat cell list into a DataTable of strings. Then, inside a single
 * document update, it creates the table at the document end with a styled header row, fills the
 * data rows from the DataTable and appends one bold total row per shown aggregate. mapIdxColumns
 * links each DataTable column position to its header, and the width, color and alignment lookups
 * all read it by that position, so the DataTable columns and the map must stay in the same order.
 */
using DevExpress.Snap.Core.API;
using DevExpress.XtraRichEdit.API.Native;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using docEngineNet.XML;

namespace docEngineNet.Engine
{
    public class TableEngine
    {
        private DataTable dataTable;

        /// <summary>
        /// Keys count every header, including unselected ones, so they can skip numbers. For
        /// example, with headers A (selected), B (not selected) and C (selected), the map is {0:A,
        /// 2:C}. Lookups therefore go by position, not by key.
        /// </summary>
        private Dictionary<int , documentTableTH> mapIdxColumns;
        private documentTable documentTable;
        private SnapDocument document;

        private Table snapTable;
        


        public TableEngine(documentTable docTable , SnapDocument document )
        {
           this.dataTable = new DataTable();
           // A GUID suffix gives each DataTable a distinct name.
           this.dataTable.TableName = "table" + Guid.NewGuid().ToString();
           this.documentTable = docTable;
           this.document = document;
           this.mapIdxColumns = new Dictionary<int, documentTableTH>();

        }

        private documentTableTH getOriginalIndex(int index)
        {
            // Returns the header at the given position among the selected columns. In the A/B/C
            // example, index 1 yields C even though its key is 2.
            return this.mapIdxColumns.ToArray()[index].Value;
        }

        private float getColumnSize(int index)
        {
            documentTableTH details = this.getOriginalIndex(index);
            // Scales the table's preferred width by the header's percentage. For example, a width
            // of 500 and a columnSize of "25" give 125. The percentage is parsed with the
            // invariant culture.
            float percent = this.snapTable.PreferredWidth * (float.Parse(details.columnSize, System.Globalization.CultureInfo.InvariantCulture) / 100.0f);
            return percent;
        }

        public void RenderInSnap()
        {
            // The DataTable is built before the update starts. If it has no columns,
            // CreateSnapTable creates no table, and the later steps return because snapTable is
            // null.
            this.CreateDataTable();
            document.BeginUpdate(); // begin

            try
            {
                this.CreateSnapTable();
                this.PopulateSnapTable();
                this.totalizeSnapTable();
            }
            finally
            {
                document.EndUpdate();       
            }
        }

        private void totalizeSnapTable()
        {
            bool totalizeLine = true;
            List<string[]> totals = new List<string[]>();

            for (int i = 0; i < this.documentTable.header.Count; i++)
            {
                // A header contributes a total only if its aggregate value is non-null and
                // showValue is set. Each such header adds one label/value pair and later one extra
                // row.
                if (this.documentTable.header[i].aggregate.agr_item.value != null & this.documentTable.header[i].aggregate.agr_item.showValue)
                {
                    totals.Add(new string[2] { this.documentTable.header[i].aggregate.agr_item.label, this.documentTable.header[i].aggregate.agr_item.value });
                }
            }

            if ( totals.Count > 0 & this.snapTable != null)
            {
                // These column indexes assume at least two columns; with one column the left index
                // is -1 and no label is written.
                int leftColumn = this.snapTable.FirstRow.Cells.Count - 2;
                int rightColumn = this.snapTable.FirstRow.Cells.Count - 1;

                // insere a linha com o total
                for (int i = 0; i < totals.Count; i++)
                {
                    // Each total row is appended after the current last row, so totals keep the
                    // order of their headers.
                    TableRow rowTotal = this.snapTable.Rows.InsertAfter(this.snapTable.Rows.Last.Index);
                    for (int j = 0; j < rowTotal.Cells.Count; j++)
                    {
                        // Clearing the inner borders of every cell before the last makes the
                        // leading cells read as one blank span, followed by the boxed value cell.
                        if( j > 0 & j < rightColumn) rowTotal.Cells[j].Borders.Left.LineStyle = TableBorderLineStyle.Nil;
                        if( j < rightColumn ) rowTotal.Cells[j].Borders.Right.LineStyle = TableBorderLineStyle.Nil;
                    }



                    if (leftColumn >= 0)
                    {
                        this.document.InsertText(rowTotal.Cells[leftColumn].Range.Start, totals[i][0]);
                        ParagraphProperties nameAggParag = this.document.BeginUpdateParagraphs(rowTotal.Cells[leftColumn].Range);
                        nameAggParag.Alignment = ParagraphAlignment.Right;
                        this.document.EndUpdateParagraphs(nameAggParag);
                    }

                    

                    // The whole row is bolded after the label is inserted and before the value
                    // text is inserted.
                    CharacterProperties bold = this.document.BeginUpdateCharacters(rowTotal.Range);
                    bold.Bold = true;
                    this.document.EndUpdateCharacters(bold);
                 
                    this.document.InsertText(rowTotal.Cells[rightColumn].Range.Start, totals[i][1]);

                    ParagraphProperties valueAggParag = this.document.BeginUpdateParagraphs(rowTotal.Cells[rightColumn].Range);
                    valueAggParag.Alignment = ParagraphAlignment.Right;
                    this.document.EndUpdateParagraphs(valueAggParag);

                }

            }

        }

        private void PopulateSnapTable()
        {
            if (this.snapTable == null) return;


            this.snapTable.ForEachCell(delegate(TableCell cell, int rowIndex, int cellIndex)
            {
                // Row 0 is the header row, so table row r reads DataTable row r-1.
                if (rowIndex > 0) // não processa o header
                {
                    string columnName = this.dataTable.Columns[cellIndex].ColumnName;
                    string value = this.dataTable.Rows[rowIndex - 1][columnName].ToString();
                    this.document.InsertText(cell.Range.Start, value);
                    
                    ParagraphProperties valueAggParag = this.document.BeginUpdateParagraphs(cell.Range);
                    string alignment = this.getOriginalIndex(cellIndex).alignment;
                    // Int32.Parse throws FormatException on a non-numeric alignment. Values other
                    // than 0, 1 and 2 leave the paragraph's current alignment unchanged.
                    switch (Int32.Parse(alignment))
                    {
                        case 0: // left
                            valueAggParag.Alignment = ParagraphAlignment.Left;
                            break;
                        case 1:
                            valueAggParag.Alignment = ParagraphAlignment.Right;
                            break;
                        case 2:
                            valueAggParag.Alignment = ParagraphAlignment.Center;
                            break;
                    }
                    this.document.EndUpdateParagraphs(valueAggParag);
                }
            
            });

        }

        private void CreateSnapTable()
        {
            // With no selected columns no table is created, so snapTable stays null.
            if (this.dataTable.Columns.Count == 0) return;



            // One extra row is reserved for the header, so the table has data rows + 1 rows.
            // AutoFitToWindow gives the table a preferred width, which getColumnSize then splits
            // by percentage.
            this.snapTable = this.document.Tables.Create(this.document.Range.End, this.dataTable.Rows.Count+1 , this.dataTable.Columns.Count, AutoFitBehaviorType.AutoFitToWindow);

            // formatacao global
            this.snapTable.Style.FontName = "Calibri";
            this.snapTable.Style.FontSize = 11;
            this.snapTable.TableLayout = TableLayoutType.Autofit;

            // alinhando o header
            ParagraphProperties parag = this.document.BeginUpdateParagraphs(this.snapTable.FirstRow.Range);
            parag.Alignment = ParagraphAlignment.Center;
            this.document.EndUpdateParagraphs(parag);



            // tratando o header
            CharacterProperties characters = this.document.BeginUpdateCharacters(this.snapTable.FirstRow.Range);
            characters.ForeColor = Color.White;
            characters.Bold = true;
            this.document.EndUpdateCharacters(characters);
                
                for (int col = 0; col < this.snapTable.FirstRow.Cells.Count; col++)
                {
                    string color = getOriginalIndex(col).color;

                    // SteelBlue is the fallback header background when the header color is empty
                    // or does not split into exactly three parts. Convert.ToInt32 throws on a
                    // non-numeric part.
                    Color cellColor = Color.SteelBlue;
                    if (!string.IsNullOrEmpty(color))
                    {
                        string[] colors = color.Split(new char[] { ',' });
                        if (colors.Count() == 3)
                        {

                           cellColor = Color.FromArgb(System.Convert.ToInt32(colors[0]), System.Convert.ToInt32(colors[1]), System.Convert.ToInt32(colors[2]));
                            
                        }
                    }
                    
                    this.snapTable.FirstRow.Cells[col].BackgroundColor = cellColor;
                    this.snapTable.FirstRow.Cells[col].VerticalAlignment = TableCellVerticalAlignment.Center;
                    // The width is set per header cell, so it must run after table creation, when
                    // PreferredWidth is available.
                    this.snapTable.FirstRow.Cells[col].PreferredWidth = this.getColumnSize(col);
                }
        
                for (int header = 0; header < this.dataTable.Columns.Count; header++)
                {
                    // The header cells show the DataTable column names, which are the selected
                    // headers' labels.
                    this.document.InsertText(this.snapTable[0, header].Range.Start, this.dataTable.Columns[header].ColumnName);
                }

        }

        /// <summary>
        /// Maps the header data-type names to CLR types. Any unknown name falls back to String.
        /// </summary>
        private Type getDatatype(string dataType)
        {
            switch (dataType)
            {
                case "Texto":
                    return typeof(System.String);
                case "Número":
                    return typeof(System.Int32);
                case "Moeda":
                    return typeof(System.Double);
				case "Data":
                case "Hora":
                case "DataHora":
                    return typeof(System.DateTime);
                case "Verdadeiro/Falso":
                    return typeof(System.Boolean);
                default:
                    return typeof(System.String);
            }
        }

        private void CreateDataTable()
        {
            if (this.documentTable.header.Count == 0) return;

            // totalColumns is computed but not used below.
            int totalColumns = this.documentTable.header.Count();
            int totalSelectedColumns = (from a in this.documentTable.header where a.selected select a).Count();



            // gerando a coleção de mapeamento para as linhas da tabela
            int collectionIndex = 0;

            foreach (var columnHeader in documentTable.header)
            {
                if (columnHeader.selected)
                {
                    this.mapIdxColumns.Add(collectionIndex, columnHeader);
                    // Every column is typed as String, whatever the header's data type is.
                    // DataTable throws DuplicateNameException if two selected headers share a
                    // label, and the comparison ignores case.
                    this.dataTable.Columns.Add(columnHeader.label, typeof(System.String));
                }
                   
                collectionIndex++;
            }


            // gerando a tabela de dados
            int containerIdx = 0;
            object[] row = new object[totalSelectedColumns];

            // Cells arrive as a flat list. Each cell whose columnID matches a selected header
            // fills that header's slot, and a row is added every time the number of selected
            // columns is reached or a cell comes for a slot the row already holds. A group of
            // cells left over at the end is the last row.
            foreach (var trdatColumn in this.documentTable.tr)
            {
                // A cell whose columnID matches no selected header is skipped and does not advance
                // containerIdx.
                documentTableTH th = (from v in this.mapIdxColumns.Values where v.columnID == trdatColumn.columnID select v).FirstOrDefault();
                if (th != null)
                {
                     // The slot is the header's position among the map's values, which is the same
                     // as its DataTable column index.
                     int slot = this.mapIdxColumns.Values.ToList().IndexOf(th);
                     // A cell for a slot that is already filled closes the current row early, so
                     // the new cell starts the next row. For example, two cells in a row for
                     // column A give one row [x, null] and then start a row with the second value.
                     if (row[slot] != null)
                     {
                         this.dataTable.Rows.Add(row);
                         row = new object[totalSelectedColumns];
                         containerIdx = 0;
                     }
                     // Null values are stored as "" so that the slot counts as filled for the
                     // duplicate check above. Slots that are never filled stay null and show as
                     // empty text.
                     row[slot] =  trdatColumn.value ?? "";
                     containerIdx++;

                }

                // The row is complete once it holds as many cells as there are selected columns.
                // In the A/C example, cells (A,x), (C,y), (A,z) give the rows [x,y] and [z,null].
                if (containerIdx == totalSelectedColumns)
                {
                    this.dataTable.Rows.Add(row);
                    row = new object[totalSelectedColumns];
                    containerIdx = 0;
                }

            }
            // A partly filled last row is still added, with its missing slots left null.
            if (containerIdx > 0) this.dataTable.Rows.Add(row);

        }

    }
}
