/*
 * Its two tables have typed rows: each column is built from a property of geralRow or itensRow,
 * and those properties read and write the column of their own name. Rows come from the table's
 * NewRow, cast to the row type, are filled through the properties and are then added with
 * AddgeralRow or AdditensRow.
 */
using System.Data;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// Data of the damage report (GestaoAvaria.rdlc): the header ("geral") and the billed items.
    /// </summary>
    public class GestaoAvaria : DataSet
    {
        /// <summary>
        /// Property initializers have run by this point, so both tables are ready to add.
        /// </summary>
        public GestaoAvaria() : base("GestaoAvaria")
        {
            Tables.Add(geral);
            Tables.Add(itens);
        }

        public geralDataTable geral { get; } = new geralDataTable();

        public itensDataTable itens { get; } = new itensDataTable();

        public class geralDataTable : ReportDataTable
        {
            /// <summary>
            /// Passing the row type makes the table create a geralRow for each new row and gives it
            /// one column per property declared on geralRow.
            /// </summary>
            public geralDataTable() : base("geral", typeof(geralRow)) { }

            /// <summary>
            /// The row must come from this table's NewRow, because DataRowCollection rejects a row
            /// that belongs to another table.
            /// </summary>
            public void AddgeralRow(geralRow a_row) => Rows.Add(a_row);
        }

        public class itensDataTable : ReportDataTable
        {
            public itensDataTable() : base("itens", typeof(itensRow)) { }

            public void AdditensRow(itensRow a_row) => Rows.Add(a_row);
        }

        public class geralRow : ReportDataRow
        {
            public geralRow(DataRowBuilder a_builder) : base(a_builder) { }

            /// <summary>
            /// The column name is the property name, through CallerMemberName, so renaming a
            /// property renames its column, and the report definition reads columns by name.
            /// </summary>
            public string estabelecimento_nomefantasia { get => Get<string>(); set => Set(value); }
            public string ativo_numeroserie { get => Get<string>(); set => Set(value); }
            public string avaria_numero { get => Get<string>(); set => Set(value); }
            public string cliente_documento { get => Get<string>(); set => Set(value); }
            public string cliente_email { get => Get<string>(); set => Set(value); }
            public string cliente_nomefantasia { get => Get<string>(); set => Set(value); }
            public string cliente_razaosocial { get => Get<string>(); set => Set(value); }
            public string contrato_codigo { get => Get<string>(); set => Set(value); }
            public string os_retirada_data { get => Get<string>(); set => Set(value); }
            public string os_endereco { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// A decimal column reads as 0 when it is null; nothing here computes the totals, so
            /// the caller sets each one.
            /// </summary>
            public decimal valor_total_itens { get => Get<decimal>(); set => Set(value); }
            public decimal valor_iss { get => Get<decimal>(); set => Set(value); }
            public decimal valor_total_com_iss { get => Get<decimal>(); set => Set(value); }
        }

        public class itensRow : ReportDataRow
        {
            public itensRow(DataRowBuilder a_builder) : base(a_builder) { }

            public string item_codigo { get => Get<string>(); set => Set(value); }
            public string item_descricao { get => Get<string>(); set => Set(value); }
            public decimal item_quantidade { get => Get<decimal>(); set => Set(value); }
            public decimal item_valor_unitario { get => Get<decimal>(); set => Set(value); }
            public decimal item_valor_total { get => Get<decimal>(); set => Set(value); }
        }
    }
}
