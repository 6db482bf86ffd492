using System;
using System.Data;
using System.Reflection;

namespace Dalnovio.Feature.Relatorios
{
    /// <summary>
    /// A table of a report's data set (the data source a report definition reads by name).
    /// </summary>
    public class ReportDataTable : DataTable
    {
        private readonly Type rowType = typeof(DataRow);

        /// <summary>
        /// Columns that keep each value as given, filled in this order by the table's Add...Row.
        /// </summary>
        public ReportDataTable(string a_name, params string[] a_columns) : base(a_name)
        {
            foreach (var column in a_columns)
                Columns.Add(column, typeof(object));
        }

        /// <summary>
        /// Typed rows: one column per property the row type declares, of the property's type.
        /// </summary>
        public ReportDataTable(string a_name, Type a_rowType) : base(a_name)
        {
            rowType = a_rowType;
            foreach (var property in a_rowType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                Columns.Add(property.Name, property.PropertyType);
        }

        protected override Type GetRowType() => rowType;

        protected override DataRow NewRowFromBuilder(DataRowBuilder a_builder)
            => rowType == typeof(DataRow) ? base.NewRowFromBuilder(a_builder) : (DataRow)Activator.CreateInstance(rowType, a_builder);
    }
}
