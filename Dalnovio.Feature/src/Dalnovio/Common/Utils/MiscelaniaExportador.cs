using ClosedXML.Excel;
using Dalnovio.Framework.Yoda;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dalnovio.Common.Utils
{
    public static class MiscelaniaExportador
    {
        /// <summary>
        /// Writes the list to one sheet of the file the user chooses. Row 1 holds the header
        /// captions and each item takes the next row, so item 0 lands on row 2.
        /// </summary>
        public static void ToCell<Entity>(List<Entity> list) where Entity : class
        {
            var workbook = new XLWorkbook();
            workbook.AddWorksheet("Planilha1");
            var planilha = workbook.Worksheet("Planilha1");

            PropertyInfo[] propriedades = typeof(Entity).GetProperties();

            for (int coluna = 1; coluna <= propriedades.Count(); coluna++)
            {
                // Only properties carrying YodaViewDisplayAttribute get a caption. The others
                // still take a column, with an empty header cell.
                var atributos = propriedades[coluna - 1].GetCustomAttributes(typeof(YodaViewDisplayAttribute), true);
                if (atributos.Length > 0)
                {
                    planilha.Cell(1, coluna).Value = ((YodaViewDisplayAttribute)atributos[0]).Text;
                }
            }

            for (int linha = 1; linha <= list.Count; linha++)
            {
                var item = list[linha - 1];
                // Values are read through Entity's properties, so they line up with the headers
                // whatever the item's runtime type.
                for (int coluna = 1; coluna <= propriedades.Count(); coluna++)
                {
                    var valor = propriedades[coluna - 1].GetValue(item, null);
                    // A null value leaves the cell empty.
                    if (valor != null)
                    {
                        string texto = valor.ToString();
                        // Text is capped at 32000 characters, below the 32767-character cell limit
                        // of the xlsx format.
                        if (texto.Length < 32000)
                        {
                            planilha.Cell(linha + 1, coluna).Value = texto;
                        }
                        else
                        {
                            planilha.Cell(linha + 1, coluna).Value = texto.Substring(0, 32000);
                        }
                    }
                }
            }

            string caminho;
            if (YodaUtilExportacao.ConfirmaExportacao("Faturamento", out caminho) && !string.IsNullOrEmpty(caminho))
                workbook.SaveAs(caminho);
        }
    }
}
