/*
 * Four tables for the final contract report: a contract header and item lines filled with
 * positional values, plus two named tables with no columns.
 */
using System.Data;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// Data of the final contract report (RelatorioFinalContrato.rdlc): the contract, its items with a
    /// balance, and the two indemnity lists (which nothing fills).
    /// </summary>
    public class RFCEstub : DataSet
    {
        /// <summary>
        /// The empty tables are added as well, so the data set holds a table under each of the four
        /// names.
        /// </summary>
        public RFCEstub() : base("RFCEstub")
        {
            Tables.Add(contrato);
            Tables.Add(itens);
            Tables.Add(inden_esquerda);
            Tables.Add(indeniz_direita);
        }

        public contratoDataTable contrato { get; } = new contratoDataTable();

        public itensDataTable itens { get; } = new itensDataTable();

        /// <summary>
        /// Built with no columns and typed as a plain DataTable, so it has no Add...Row.
        /// </summary>
        public DataTable inden_esquerda { get; } = new ReportDataTable("inden_esquerda");

        public DataTable indeniz_direita { get; } = new ReportDataTable("indeniz_direita");

        public class contratoDataTable : ReportDataTable
        {
            public contratoDataTable() : base("contrato", "codigo", "cliente", "projeto", "data", "numero", "notas_remessa", "notas_retorno") { }

            public DataRow AddcontratoRow(params object[] a_values) => Rows.Add(a_values);
        }

        public class itensDataTable : ReportDataTable
        {
            public itensDataTable() : base("itens", "especificacao", "peso", "unidade", "qtd_enviada", "qtd_retornada", "saldo",
                "qtd_inut", "qtd_total", "valor_unitario", "valor_total") { }

            /// <summary>
            /// Ten values in column order, from especificacao to valor_total; saldo is stored as
            /// given and is not computed here.
            /// </summary>
            public DataRow AdditensRow(params object[] a_values) => Rows.Add(a_values);
        }
    }
}
